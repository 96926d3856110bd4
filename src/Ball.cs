/*
 * Controls the single ball. Awake publishes the instance in the static field and sets up the
 * colour renderer, which Start and the ballColor property rely on. Each frame the ball's position
 * is tracked, and staying still for a long time removes the last barricade it hit. FixedUpdate
 * caps its speed. Collisions are traced up to the barricade's top-level object, and 100 hits on
 * the same one also remove it. Colour changes from ColorManager are tweened through SetBallColor,
 * and Big and Small resize the ball and its mass in 10% steps within set limits.
 */
using UnityEngine;
using System.Linq;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// This is a squared speed limit, so FixedUpdate caps speed at Mathf.Sqrt(1000), about 31.62
    /// units per second.
    /// </summary>
    static float MAX_SQR_MAGNITUDE=1000;
    /// <summary>
    /// Set in Awake, so it refers to whichever Ball woke last.
    /// </summary>
    public static Ball ball;

    Transform shadowTrans;

    public GameObject colorGO;

    [SerializeField]
    GameObject shadowGO;

    [SerializeField]
    SpriteRenderer glowRenderer;

    SpriteRenderer ballColorRenderer;

    SpriteRenderer frameColorRenderer;

    public Vector2 prevPos;

    [SerializeField]
    int sleepDetectCount;

    Vector2 pos;

    /// <summary>
    /// Holds the last top-level hit object that carries a BarricadeBase. A hit on any other object
    /// clears it.
    /// </summary>
    GameObject collisionBarricadeGO;

    /// <summary>
    /// Anchor for stillness detection. Update moves it to the current position whenever the ball is
    /// 1 unit or more away from it.
    /// </summary>
    Vector2 stopPos;

    [SerializeField]
    int sameCollisionCount;

    void Awake()
    {
        ball = this;
        ballColorRenderer=colorGO.GetComponent<SpriteRenderer>();
        shadowTrans=transform.Find("Shadow");
        ballColorRenderer.color=ColorManager.RED;
    }

    // Use this for initialization
    void Start()
    {
        pos=transform.localPosition;
        prevPos=transform.localPosition;
        stopPos=pos;
        ballColor=ColorManager.instance.ballColor;
        ColorManager.instance.OnBallColorChange+=OnBallColorChange;

        glowRenderer.color=new Color(1f,1f,1f,0f);
        glowRenderer.enabled=false;
    }

    // Update is called once per frame
    void Update()
    {
        prevPos=pos;
        pos=transform.localPosition;

        // Reset every frame so the shadow keeps a fixed world rotation however the ball turns.
        shadowTrans.eulerAngles=new Vector3(0,0,0);

        Vector2 diff=stopPos-pos;

        // sqrMagnitude below 1 means the ball is within 1 unit of stopPos. The count is in Update
        // frames, so the action fires on the 2001st such frame in a row, about 33 seconds at 60
        // fps.
        if(diff.sqrMagnitude<1)
        {
            if(++sleepDetectCount>2000)
            {
                if(collisionBarricadeGO!=null)
                {
                    Destroy(collisionBarricadeGO);
                }
                sleepDetectCount=0;
                sameCollisionCount=0;
            }
        }else
        {
            stopPos=pos;
            sleepDetectCount=0;
        }
    }

    void FixedUpdate()
    {
        if(transform.rigidbody2D.velocity.sqrMagnitude>MAX_SQR_MAGNITUDE)
        {
            // Keeps the direction but scales the length to the cap. A velocity of (40,30) with
            // sqrMagnitude 2500 becomes about (25.3,19.0).
            transform.rigidbody2D.velocity=transform.rigidbody2D.velocity.normalized*Mathf.Sqrt(MAX_SQR_MAGNITUDE);
        }
    }

    public Color ballColor
    {
        set
        {
            ballColorRenderer.color=value;
        }

        get
        {
            return ballColorRenderer.color;
        }
    }

    public void ShowGlow(bool flag)
    {
        // The renderer is switched on before fading in. Switching it off is left to
        // OnShowGlowUpdate once alpha reaches 0.
        if(flag)
            glowRenderer.enabled=true;
        iTween.ValueTo(gameObject,iTween.Hash(
            "type",iTween.EaseType.easeOutQuad,
            "time",2f,
            "from",glowRenderer.color,
            "to",flag?Color.white:new Color(1f,1f,1f,0f),
            "onupdatetarget",gameObject,
            "onupdate","OnShowGlowUpdate"));
    }

    void OnShowGlowUpdate(Color color)
    {
        glowRenderer.color=color;
        glowRenderer.enabled=color.a>0;
    }

    public bool Big()
    {
        // Grows by 10% per call only while the x scale is below 2, so 1.9 becomes 2.09 and the
        // next call returns false. Mass jumps at once to the new x scale while the visual scale
        // eases over 1 second.
        if(transform.localScale.x<2)
        {
            Vector3 newScale=transform.localScale*1.1f;
            rigidbody2D.mass=newScale.x;
            iTween.ScaleTo(gameObject,iTween.Hash(
                "easeType",iTween.EaseType.easeOutElastic,
                "time",1f,
                "scale",newScale));
            return true;
        }
        return false;
    }

    public bool Small()
    {
        // Shrinks by 10% while the x scale is above 0.5, so 0.55 becomes 0.495 and the next call
        // returns false.
        if(transform.localScale.x>0.5f)
        {
            Vector3 newScale=transform.localScale*0.9f;
            rigidbody2D.mass=newScale.x;
            iTween.ScaleTo(gameObject,iTween.Hash(
                "easeType",iTween.EaseType.easeOutElastic,
                "time",1f,
                "scale",newScale));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called by name as the iTween onupdate callback in OnBallColorChange.
    /// </summary>
    public void SetBallColor(Color color)
    {
        ballColor=color;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject go=collision.gameObject;
        // Climbs to the ancestor directly under WorldManager.instance's transform, so hits on any
        // child part count as the same barricade.
        while(go.transform.parent!=WorldManager.instance.transform)
        {
            go=go.transform.parent.gameObject;
        }

        BarricadeBase barricade=go.GetComponent<BarricadeBase>();

        // Repeated hits on the tracked barricade destroy it on the 100th. The stillness state is
        // then reset so the two removal paths do not overlap.
        if(go==collisionBarricadeGO)
        {
            if(++sameCollisionCount>=100)
            {
                Destroy(collisionBarricadeGO);
                sameCollisionCount=0;
                sleepDetectCount=0;
                stopPos=pos;
            }
        }else if(barricade!=null)
        {
            collisionBarricadeGO=go;
            sameCollisionCount=0;
        }else
        {

            collisionBarricadeGO=null;
        }
    }

    void OnBallColorChange(object sender,EventValue<Color> evt)
    {
        // No tween starts when the colour already matches. Otherwise it eases over 2 seconds.
        if(ballColor!=evt.value)
        {
            iTween.ValueTo(gameObject,iTween.Hash(
                "type",iTween.EaseType.easeOutQuad,
                "time",2f,
                "from",ballColor,
                "to",evt.value,
                "onupdatetarget",gameObject,
                "onupdate","SetBallColor"));
        }
    }


}
