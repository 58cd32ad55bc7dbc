/*
 * Spawns a fixed pool of 30 decorative ships from random prefabs and scatters them on a shell
 * around the origin. Load must finish before Reset, because Reset reads every slot of the ship
 * array. Each reset either reorders the existing start positions or draws new ones, and then gives
 * each ship a new place, rotation, scale and motion.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using Newtonsoft.Json.Linq;

public class AestheticShipPool : BetterMonoBehaviourSingleton<AestheticShipPool>, ILoadable, IResettable {

    private const int NUM_SHIPS = 30;
    private const int MIN_SPAWN_RADIUS = 2000;
    private const int MAX_SPAWN_RADIUS = 3000;

    [SerializeField]
    private Transform[] _prefabs;
    private readonly AestheticShip[] _allShips = new AestheticShip[NUM_SHIPS];
    private Vector3[] _allStartPositions = new Vector3[NUM_SHIPS];

    public IEnumerator Load() {
        _allStartPositions = GetRandPositionsNoAlloc(_allStartPositions);
        // Load is a coroutine that spawns one ship per 0.1 s wait. The 30 ships plus the first
        // wait take about 3.1 s.
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < NUM_SHIPS; i++) {
            yield return new WaitForSeconds(0.1f);
            _allShips[i] = SpawnNewShip(i);
            // Each spawned ship is parented under the pool.
            _allShips[i].ThisT.parent = ThisT;
        }
    }

    // Populates a list of randomized vector3s around the circle
    private Vector3[] GetRandPositionsNoAlloc(Vector3[] list) {
        for (int i = 0; i < list.Length; i++) {
            list[i] = RandCirclePos();
        }

        return list;
    }

    // Gets a random circle position
    private Vector3 RandCirclePos() {
        // The normalized sphere point gives a direction. The integer range gives a distance from
        // 2000 to 2999.
        return Random.insideUnitSphere.normalized * Random.Range(MIN_SPAWN_RADIUS, MAX_SPAWN_RADIUS);
    }

    // REALLY simple randomizing method that doesn't account for positions around the full sphere, but is a lot cheaper to run
    private static Vector3[] GetRandPositionsNoAllocCheap(Vector3[] list) {
        return list.Randomized().ToArray();
    }

    private AestheticShip SpawnNewShip(int index) {
        var prefab = _prefabs.Rand();
        var newGo = (GameObject)Instantiate(prefab.gameObject);
        // The ship component is added at runtime, so the prefabs do not need to carry it.
        return newGo.AddComponent<AestheticShip>();
    }

    public void Reset() {
        // .9f so we mostly do the cheaper method
        _allStartPositions = Random.value < 0.9f ? GetRandPositionsNoAllocCheap(_allStartPositions) : GetRandPositionsNoAlloc(_allStartPositions);
        for (int i = 0; i < _allShips.Length; i++) {
            var ship = _allShips[i];
            ship.ThisT.position = _allStartPositions[i];
            // The rotation reuses a position vector from the mirrored slot as Euler angles. Ship 0
            // takes slot 29, and ship 29 takes slot 0.
            ship.ThisT.eulerAngles = _allStartPositions[NUM_SHIPS - i - 1];

            // The scale is a whole number from 1 to 49, because the integer Random.Range excludes
            // 50.
            var rand = Random.Range(1, 50);
            ship.ThisT.localScale = new Vector3(rand, rand, rand);
            ship.ResetMotion();
        }
    }
}
