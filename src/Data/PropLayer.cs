/*
 * Layer of Prop objects, with no members beyond Layer<Prop>.
 */
namespace Data {
	[System.Serializable]
	public class PropLayer : Layer<Prop> {
	}
}
