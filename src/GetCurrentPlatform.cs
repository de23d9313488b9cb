/*
 * Always reports the platform name "Android", whatever the build target.
 */
using UnityEngine;

public class GetCurrentPlatform {
    //返回当前平台
    public static string CurrentPlatform() {
        return "Android";
    }
}
