using System;
using UnityEngine;

public class DeleteIfNotBratalin : MonoBehaviour
{
    void Awake()
    {
        // By default we are NOT on bratalin
        // If we ARE on bratalin - we want to skip this fix!
        if (!Application.absoluteURL.Contains("bratalin"))
        {
            // Removes the whole GameObject unless the page URL contains the portal name.
            Destroy(this.gameObject);
        }
    }
}
