/*
 * Shared base for barricades. Awake renames the object with a random suffix, can create an
 * AudioSource, and keeps one randomly chosen entry of randoms while destroying the rest. Start
 * then caches the surviving colour and accent renderers, paints them from ColorManager, and
 * subscribes to its colour events; OnDestroy unsubscribes. Collisions play a hit sound whose
 * volume follows the other body's speed, muted by static counters shared across all barricades.
 * Subclasses override the virtual Unity callbacks and must call the base versions to keep this
 * behaviour.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public class BarricadeBase:MonoBehaviour
{
    /// <summary>
    /// Static and shared by every barricade. The count of consecutive hits on the same-named
    /// barricade, compared in OnCollisionEnter2D.
    /// </summary>
    protected static int sameHitNum=0;
    protected static string lastHitName=null;

    [SerializeField]
    AudioClip hitClip;

    [SerializeField]
    protected GameObject[] colorGOs;
    protected SpriteRenderer[] colorRenderers;

    [SerializeField]
    protected GameObject[] accentGOs;
    protected SpriteRenderer[] accentRenderers;

    [SerializeField]
    protected GameObject[] randColorGOs;

    [SerializeField]
    protected GameObject[] randoms;

    [SerializeField]
    SpriteRenderer[] glowRenderers;

    protected Vector3 firstLocalPos;

    protected bool glowFlag;

    protected AudioSource audioSource;
    protected bool forceAudioSource;

    public float territory=2; // Static Barricade を置けなくする範囲

    float _passedTime;
    public float passedTime
    {
        get
        {
            return _passedTime;
        }
    }

    public delegate void EventCreateBarricadeHandler(object sender,EventValue<BarricadeBase> evt);
    public event EventCreateBarricadeHandler OnCreateBarricade;

    public event EventHandler OnDestroyBarricade;

    public virtual void Awake()
    {
        // A random suffix from 0 to 999 makes names mostly distinct, which the lastHitName
        // comparison depends on. Two objects can still draw the same suffix.
        name=name+"_"+(UnityEngine.Random.Range(0,1000));

        if(forceAudioSource)
        {
            audioSource=gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake=false;
            audioSource.clip=hitClip;
        }

		// 1つしか invisible にしない
        randoms=(from i in randoms orderby Guid.NewGuid() select i).ToArray();
        // After the random shuffle, index 0 survives. Every other entry is destroyed, and colour
        // or accent objects under it are dropped, so Start does not cache renderers of objects
        // being destroyed.
        for(int i=1;i<randoms.Length;i++)
        {
            colorGOs=(from go in colorGOs
                where !go.transform.IsChildOf(randoms[i].transform)
                select go).ToArray();

            
            accentGOs=(from go in accentGOs
                where !go.transform.IsChildOf(randoms[i].transform)
                select go).ToArray();

            Destroy(randoms[i]);
        }

        // Shrinks the array to the kept object. An empty array stays empty.
        if(randoms.Length>0)
        {
            GameObject first=randoms[0];
            randoms=new GameObject[1];
            randoms[0]=first;
        }
    }

    public virtual void Start()
    {
		// 色をセットしておく
        colorRenderers=new SpriteRenderer[colorGOs.Length];
        // Relies on Awake's filtered arrays, and every listed object needs a SpriteRenderer.
        for(int i=0;i<colorGOs.Length;i++)
        {
            GameObject go=colorGOs[i];
            colorRenderers[i]=go.GetComponent<SpriteRenderer>();
            colorRenderers[i].color=ColorManager.instance.color;
        }

        accentRenderers=new SpriteRenderer[accentGOs.Length];
        for(int i=0;i<accentGOs.Length;i++)
        {
            GameObject go=accentGOs[i];
            accentRenderers[i]=go.GetComponent<SpriteRenderer>();
            accentRenderers[i].color=ColorManager.instance.accentColor;
        }

		// accent と color のどちらかが入る
        if(randColorGOs.Length>0)
        {
            Color[] colors=new Color[2];
            if(UnityEngine.Random.Range(0,2)==0)
            {
                colors[0]=ColorManager.instance.color;
                colors[1]=ColorManager.instance.accentColor;
            }else
            {
                colors[0]=ColorManager.instance.accentColor;
                colors[1]=ColorManager.instance.color;
            }

            for(int i=0;i<randColorGOs.Length;i++)
            {
                randColorGOs[i].GetComponent<SpriteRenderer>().color=colors[i%2];
            }
        }

        firstLocalPos=transform.localPosition;

        // These subscriptions are paired with the removals in OnDestroy, which first checks
        // ColorManager.HasInstance.
        ColorManager.instance.OnColorChange+=OnColorChange;
        ColorManager.instance.OnAccentColorChange+=OnAccentColorChange;
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void Update()
    {
        // Sums scaled frame time since the first Update. Overrides must call base.Update or
        // passedTime stays at 0.
        _passedTime+=Time.deltaTime;
    }

    public virtual void LateUpdate()
    {
    }

    public virtual void OnDestroy()
    {
        if(ColorManager.HasInstance())
        {
            ColorManager.instance.OnColorChange-=OnColorChange;
            ColorManager.instance.OnAccentColorChange-=OnAccentColorChange;
        }

        // Raised from every OnDestroy, whatever the reason for destruction.
        if(OnDestroyBarricade!=null)
            OnDestroyBarricade(this,EventArgs.Empty);
    }

    public void ShowGlow(bool flag)
    {
        // glowFlag is recorded even when there are no glow renderers.
        glowFlag=flag;

        if(glowRenderers!=null)
        {
            foreach(SpriteRenderer renderer in glowRenderers)
            {
                renderer.enabled=flag;
            }
        }
    }

    protected void CallOnCreateBarricade(BarricadeBase barricade)
    {
        if(OnCreateBarricade!=null)
        {
            OnCreateBarricade(this,new EventValue<BarricadeBase>(barricade));
        }
    }

    void OnColorChange(object sender,EventValue<Color> evt)
    {
        // The tween starts from the first renderer's colour, on the basis that all colour
        // renderers share one. With no onupdatetarget, iTween calls OnColorUpdate on this object.
        // Empty arrays get no tween.
        if(colorRenderers.Length>0)
        {
            iTween.ValueTo(gameObject,iTween.Hash(
                "easetype",iTween.EaseType.easeOutQuad,
                "time",0.7f,
                "from",colorRenderers[0].color,
                "to",evt.value,
                "onupdate","OnColorUpdate"));
        }
    }

    void OnColorUpdate(Color color)
    {
        foreach(SpriteRenderer renderer in colorRenderers)
        {
            renderer.color=color;
        }
    }

    void OnAccentColorChange(object sender,EventValue<Color> evt)
    {
        if(accentRenderers.Length>0)
        {
            iTween.ValueTo(gameObject,iTween.Hash(
                "easetype",iTween.EaseType.easeOutQuad,
                "time",0.7f,
                "from",accentRenderers[0].color,
                "to",evt.value,
                "onupdate","OnAccentColorUpdate"));
        }
    }

    void OnAccentColorUpdate(Color color)
    {
        foreach(SpriteRenderer renderer in accentRenderers)
        {
            renderer.color=color;
        }
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // Uses the static counters. The first hit on a name sets the count to 0, and each repeat
        // adds 1, so four sounds play in a row and the fifth hit is silent until a different
        // barricade is hit.
        if(gameObject.name==lastHitName)
        {
            sameHitNum++;
        }else
        {
            lastHitName=gameObject.name;
            sameHitNum=0;
        }

        // When audio is not forced, the AudioSource is created lazily on the first hit if a
        // hitClip is set.
        if(audioSource==null && hitClip!=null)
        {
            audioSource=gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake=false;
            audioSource.clip=hitClip;
        }

        if(collision.gameObject.rigidbody2D!=null
            && sameHitNum<4
            && audioSource!=null && audioSource.clip!=null)
        {
            float vel=collision.gameObject.rigidbody2D.velocity.sqrMagnitude;

            if(audioSource!=null && audioSource.enabled)
            {
                // Volume steps by the other body's squared speed: 50 gives 0.9 and 5 gives 0.6.
                // Pitch varies randomly between 0.9 and 1.1.
                float vol=vel>100?1:(vel>30?0.9f:(vel>10?0.8f:0.6f));
                audioSource.pitch=UnityEngine.Random.Range(0.9f,1.1f);
                audioSource.volume=vol;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Treats a collision reported from a child object exactly like a direct hit.
    /// </summary>
    public virtual void OnChildOnCollisionEnter2D(Collision2D collision)
    {
        OnCollisionEnter2D(collision);
    }

    /// <summary>
    /// Hides all child sprites and disables colliders at once, so the barricade vanishes and stops
    /// colliding. The GameObject itself is destroyed only after delay seconds, 0.3 by default.
    /// </summary>
    protected virtual IEnumerator DestroyAfterDelay(float delay=0.3f)
    {
        SpriteRenderer[] renderers=gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer renderer in renderers)
        {
            renderer.enabled=false;
        }

        Collider2D[] colliders=gameObject.GetComponentsInChildren<Collider2D>();
        foreach(Collider2D collider in colliders)
        {
            collider.enabled=false;
        }


        yield return new WaitForSeconds(delay);

        Destroy(gameObject);
    }
}
