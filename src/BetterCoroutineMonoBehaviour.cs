/*
 * Empty component; one is added for each started coroutine to host it.
 */
using UnityEngine;

public class BetterCoroutineMonoBehaviour : MonoBehaviour
{

}
