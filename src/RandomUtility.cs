using UnityEngine;

//Proper random which always has the *possibility* to produce a max result.
//05/02/2014
//http://feedback.unity3d.com/suggestions/add-more-distribution-options-for-random-functionality

public static class RandomUtility
{


    public static Vector3 RandVector3(float delta = 1)
    {
        return new Vector3(RandomMinusToPositive(), RandomMinusToPositive(), RandomMinusToPositive())*delta;
    }

    //Between -1 and 1.
    public static float RandomMinusToPositive(float delta = 1)
    {
        // Random.value includes both 0 and 1, so both -delta and delta can occur; 0.25 gives -0.5.
        return (Random.value*2 - 1)*delta;
    }
}
