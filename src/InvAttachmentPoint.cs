/*
 * Keeps at most one instance of a prefab parented to this transform, with zeroed local position
 * and rotation and unit scale; attaching a different prefab destroys the previous instance, and
 * passing null just clears it.
 */
using UnityEngine;

/// <summary>
/// Attachment point for items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified game object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Re-attaching the same prefab returns the existing instance without creating a new one.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				var t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				var ct = mChild.transform;
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
