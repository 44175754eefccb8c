/// <summary>
/// An object that reads touches through CInput. A touch it uses stays its own until the finger is
/// lifted, so two readers never act on the same finger.
/// </summary>
public interface IInput
{
    /// <summary>
    /// Asked before a free touch is handed over; false leaves the touch to other readers.
    /// </summary>
    bool Usable(CTouch touch);

    /// <summary>
    /// The id a touch is kept under once it has been used.
    /// </summary>
    int GetInstanceID();
}
