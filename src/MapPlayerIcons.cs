using System;
using UnityEngine;

/// <summary>
/// The player's own travelling icon on the map (MapRoot.PlayerIcons).
/// </summary>
[Serializable]
public class MapPlayerIcons
{
    [SerializeField]
    private MapPlayerIcon playerIcon;

    public MapPlayerIcon PlayerIcon { get { return playerIcon; } }
}
