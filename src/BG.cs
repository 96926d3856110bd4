/*
 * Keeps this object at the main camera's x and y (z set to 0) and scrolls its material texture
 * against followCamera.GetDeltaMove() divided by 2.65. Start tints the material with
 * ColorManager.RED.
 */
using UnityEngine;

public class BG:MonoBehaviour
{

    [SerializeField]
    FollowCamera followCamera;

    Vector2 offset;

    // Use this for initialization
    void Start ()
    {
        offset=renderer.material.mainTextureOffset;

        // The texture is scaled by half the screen height over the texture height; for example,
        // 768 / 2 / 256 gives 1.5 on both axes.
        float scale=Screen.height/2f/renderer.material.mainTexture.height;
        renderer.material.mainTextureScale=new Vector2(scale,scale);
        Color color=ColorManager.RED;
        renderer.material.color=color;
        print(color);
    }
    
    // Update is called once per frame
    void Update ()
    {
        Vector3 pos=Camera.main.transform.position;
        pos.z=0f;
        transform.position=pos;

        offset-=followCamera.GetDeltaMove()/2.65f;

        renderer.material.mainTextureOffset=offset;
    }
}
