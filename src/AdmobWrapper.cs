/*
 * Init has an empty body, so calling it does nothing.
 */
using UnityEngine;

public static class AdmobWrapper
{
    public static void Init()
    {
    }
}
