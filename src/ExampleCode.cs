using System.Collections;
using UnityEngine;

/// <summary>
/// This code is here so you can look at the code that loads each level
/// </summary>
public class ExampleCode : MonoBehaviour
{
    [SerializeField]
    MapFactoryData _mapFac;
    
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the loop below can wait between levels.
	/// </summary>
	IEnumerator Start()
    {
        // Load each level!
        foreach (Level level in _mapFac.Levels)
        {
            _mapFac.LoadLevel(level);

            // Each level stays in view for one second before the next replaces it.
            yield return new WaitForSeconds(1f);
        }
    }
}
