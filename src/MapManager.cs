/*
 * Exposes the map factory data, used to load levels, through a scene singleton.
 */
using UnityEngine;


public class MapManager : BetterMonoBehaviourSingleton<MapManager>
{
    public MapFactoryData MapFactoryDataI;
}
