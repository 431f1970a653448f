/*
 * Shows a promotion at most once per run. A static counter blocks repeat requests, and Show calls
 * a static Java method on an Android helper class through AndroidJavaClass, which using disposes.
 */
using UnityEngine;

public class TelbetorPromo {

    static private int showCount = 0;

    static public void RequestTelbetorPromo() {
        // Any request after the first returns here without showing anything.
        if (showCount != 0) {
            return;
        }
        showCount++;
        TelbetorPromotionAndroid.Show();
    }
}

class TelbetorPromotionAndroid {

    public static void Show() {

        using (AndroidJavaClass unity3dHelper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper")) {
            unity3dHelper.CallStatic("showPromotion");
        }
    }
}
