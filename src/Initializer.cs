/*
 * On Awake, sets a 60 fps target and keeps the screen from sleeping.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {

    private void Awake () {
        // fps
        Application.targetFrameRate = 60;

        // スリープ
        Screen.sleepTimeout = -1;
    }

}
