/*
 * Spawns barricades ahead of the moving ball and removes ones left far behind. All live barricades
 * are kept in one static list shared by every creator subclass. Each FixedUpdate first culls
 * distant barricades, then advances each BarricadeInfo's spawn chance, draws one eligible info
 * and, below the cap of 30, may place its prefab along the ball's recent heading. Barricades
 * report their destruction and any barricades they spawn through events, which keep the list in
 * step. Subclasses set glowFlag and then call base OnEnable, which resets the infos, applies the
 * glow to the ball and resets colours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BarricadeCreator : MonoBehaviour {

    [Serializable]
    public class BarricadeInfo {
        public BarricadeBase barricade;
        [Range(0,1)] public float factor = 1;
        public bool createFlag = true;
        public bool appropriateMode;
        [Range(0, 1)] public float appropriatePer = 0.5f;
        public bool createVarFlag = true;
        [Range(0, 1)] public float createVar;
        private float rad;
        private float radSpeed;
        private int appropriateCount;

        /// <summary>
        /// Chance used once this info is drawn. It is always 1 in appropriateMode; otherwise it is
        /// createVar times factor, e.g. 0.5 × 0.4 = 0.2.
        /// </summary>
        public float createPer {
            get {
                if (appropriateMode) {
                    return 1;
                } else {
                    return createVar * factor;
                }
            }
        }

        /// <summary>
        /// Gives each info its own oscillation speed of 0.001 to 0.002 radians per step. rad itself
        /// is not reset, so the phase carries over between enables.
        /// </summary>
        public void Reset() {
            radSpeed = UnityEngine.Random.Range(0.001f, 0.002f);
        }

        /// <summary>
        /// Runs once per FixedUpdate of the owning creator, whether or not anything is created.
        /// </summary>
        public void Update(bool createSwingFlag) {
            // createVar update
            if (createSwingFlag) {
                if (createVarFlag) {
                    rad += radSpeed;
                    // Cosine mapped into 0..1. At 0.0015 rad per step, one full cycle takes about
                    // 4189 steps.
                    createVar = Mathf.Cos(rad) * 0.5f + 0.5f;
                } else {
                    createVar = 1.0f;
                }
            } else {
                createVar = 1.0f;
            }

            // appropriateMode update
            if (appropriatePer > 0) {
                if (appropriateMode == false) {
                    // With appropriatePer 0.5, the chance of entering the mode is 0.00005 per
                    // step. Once entered, the mode lasts 600 to 1799 steps.
                    if (UnityEngine.Random.value < appropriatePer / 10000) {
                        appropriateMode = true;
                        appropriateCount = UnityEngine.Random.Range(600, 1800);
                    }
                } else {
                    if (--appropriateCount <= 0) {
                        appropriateMode = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Statics shared by every creator; the Awake of any creator overwrites them.
    /// </summary>
    protected static Ball ball;
    protected static float screenHalfWidth;
    protected static float screenHalfHeight;

    [SerializeField]
    protected bool createSwingFlag = false;
    protected bool glowFlag = false;
    [SerializeField]
    protected List<BarricadeInfo> barricadeInfos = new List<BarricadeInfo>();

    // ==============================================================================================================================
    // static

    protected static List<BarricadeBase> barricades = new List<BarricadeBase>();
    private static readonly int maxBarricadeNum = 30;

    public static List<BarricadeBase> GetBarricades() {
        return barricades;
    }

    /// <summary>
    /// Destroys the GameObject of every tracked barricade except withoutBarricade.
    /// </summary>
    public static void DestroyAllBarricade( BarricadeBase withoutBarricade = null ) {
        foreach ( BarricadeBase barricade in barricades ) {
            if ( barricade != withoutBarricade ) {
                Destroy( barricade.gameObject );
            }
        }
    }

    // ==============================================================================================================================
    // MonoBehavior

    public virtual void Awake () {

        // find
        ball = GameObject.Find( "/World/Ball" ).GetComponent<Ball>();

        // World units per pixel. With orthographicSize 5 and a height of 1000 this is 0.01, so a
        // width of 600 gives screenHalfWidth 6 and screenHalfHeight becomes 10, i.e. the full
        // height.
        float scale = Camera.main.orthographicSize / (Screen.height / 2f);
        screenHalfWidth = Screen.width * scale;
        screenHalfHeight = Screen.height * scale;
    }

    public virtual void Start() {
    }

    public virtual void OnEnable() {
        // Subclasses set glowFlag before this runs, so the ball gets that subclass's glow.
        foreach (BarricadeInfo barricadeInfo in barricadeInfos) {
            barricadeInfo.Reset();
        }

        // Ballを発光させるかどうか
        Ball.ball.ShowGlow(glowFlag);

        // 色をいっせいにリセット
        ColorManager.instance.SetColor(ColorManager.instance.GetRandomColor(), false);
        ColorManager.instance.SetAccentColor(ColorManager.instance.GetRandomAccentColor(), false);
        // The false flags and the 0 fade apply the new world colours without raising change
        // events, and the background tween runs with time 0.
        ColorManager.instance.SetBGColor(ColorManager.instance.GetRandomBGColor(), 0f);
    }

    public virtual void Update() {
    }

    public virtual void FixedUpdate() {

        // delete far barricade
        for (int i = barricades.Count - 1; i >= 0; --i) {
            // The loop walks backwards so RemoveAt does not shift entries not yet visited.
            // Barricades whose passedTime is below 0.5 are never culled.
            BarricadeBase barricade = barricades[i];
            if (barricade.passedTime < 0.5f) continue;

            GameObject barricadeGO = barricade.gameObject;
                float territory = barricade.territory;
                if (territory == 0) territory = 5f;
                // The cull distance is 10·√territory. The default territory of 5 removes a
                // barricade once its squared distance exceeds 500, about 22.4 units.
                if ((barricadeGO.transform.localPosition - ball.transform.localPosition).sqrMagnitude > territory * 100) {
                    barricades.RemoveAt( i );
                    Destroy( barricadeGO );
                }
        }

        // update info
        bool appropriateExists = false;
        foreach (BarricadeInfo barricadeInfo in barricadeInfos) {
            barricadeInfo.Update(createSwingFlag);
            if (barricadeInfo.createFlag && barricadeInfo.appropriateMode) {
                appropriateExists = true;
            }
        }

        // 生成するバリアを抽選
        List<int> createableIndexes = new List<int>(barricadeInfos.Count);
        // While any createable info is in appropriateMode, only those infos are eligible;
        // otherwise every createable info is.
        for (int i = 0; i < barricadeInfos.Count; ++i) {
            if (appropriateExists) {
                if (barricadeInfos[i].createFlag && barricadeInfos[i].appropriateMode) createableIndexes.Add(i);
            } else {
                if (barricadeInfos[i].createFlag) createableIndexes.Add(i);
            }
        }
        // At least one info must have createFlag set, because the draw indexes this list.
        int rand = UnityEngine.Random.Range(0, createableIndexes.Count);
        int idx = createableIndexes[rand];
        createableIndexes.RemoveAt(rand);

        // create barricade
        BarricadeInfo drawnInfo = barricadeInfos[idx];
        // The cap and createPer are checked after the draw, so a drawn info that fails them
        // creates nothing this step.
        if (barricades.Count < maxBarricadeNum && UnityEngine.Random.value <= drawnInfo.createPer) {
            CreateBarricades(drawnInfo.barricade);
        }
    }

    // ==============================================================================================================================
    // private

    private void CreateBarricades ( BarricadeBase barricadePrefab ) {

        // 角度を決める
        Vector2 direction = Quaternion.Euler( 0, 0, UnityEngine.Random.Range( -30f, 30f ) ) * (Vector3)(Vector2)(ball.transform.localPosition - (Vector3)ball.prevPos);
        // direction is the ball's last move since prevPos, turned by a random -30 to 30 degrees. A
        // move shorter than 2·screenHalfHeight is stretched to length screenHalfHeight. For
        // example, with 10 and a move of 0.2 the factor is 10·2/0.2·0.5 = 50, giving length 10.
        float distance = direction.magnitude;
        // 距離が 0　ということは、ボールがあたりをぐるぐる回ってる。生成しない
        if (distance == 0) return;
        // 距離を調整
        if ( distance < screenHalfHeight * 2 ) direction *= screenHalfHeight * 2 / distance * 0.5f;
        // 生成位置
        Vector3 createPosition = (Vector3)direction + ball.transform.localPosition;

        // 生成位置がかぶらないように
        int i = 0;
        // The spot is pushed one world unit at a time along the heading until it clears every
        // tracked barricade.
        while ( true ) {
            bool hasOverlaping = false;
            foreach ( BarricadeBase barricade in barricades ) {
                if ( barricade == null ) continue;
                GameObject barricadeGO = barricade.gameObject;
                float sqrMagnitude = (barricadeGO.transform.localPosition - createPosition).sqrMagnitude;
                // Two barricades overlap when their centres are closer than their territories
                // combined, e.g. territories 3 and 2 need more than 5 units apart.
                if ( sqrMagnitude < Mathf.Pow( barricade.territory + barricadePrefab.territory, 2 ) ) {
                    hasOverlaping = true;
                    break;
                }
            }
            // i counts the shifts. If the spot still overlaps after 100 shifts, i reaches 101 and
            // creation is abandoned.
            if ( hasOverlaping == false || ++i > 100 ) break;
            createPosition += (Vector3)direction.normalized;
        }

        // 100回仮想したら生成しない
        if ( i > 100 ) return;

        // generate
        BarricadeBase newBarricade = (BarricadeBase)Instantiate( barricadePrefab );
        newBarricade.ShowGlow(glowFlag);
        // These handlers let the list drop this barricade on destruction and track any barricades
        // it spawns.
        newBarricade.OnDestroyBarricade += OnDestroyBarricade;
        newBarricade.OnCreateBarricade += OnCreateBarricade;
        // Shares the ball's parent so that createPosition, taken from the ball's localPosition,
        // lands in the same space.
        newBarricade.transform.parent = ball.transform.parent;
        // Turns the barricade so its up axis points against gravity. Default gravity (0, -9.81)
        // gives atan2(0, 9.81) = 0 degrees.
        newBarricade.gameObject.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(Physics2D.gravity.x, -Physics2D.gravity.y) / Mathf.PI * 180);
        newBarricade.gameObject.transform.localPosition = createPosition;
        barricades.Add( newBarricade );
    }

    /// <summary>
    /// Both handlers are removed before the list entry, so the destroyed barricade no longer calls
    /// back into this creator.
    /// </summary>
    private void OnDestroyBarricade( object sender, EventArgs args ) {
        BarricadeBase barricade = (BarricadeBase)sender;
        barricade.OnDestroyBarricade -= OnDestroyBarricade;
        barricade.OnCreateBarricade -= OnCreateBarricade;
        barricades.Remove( barricade );
    }

    /// <summary>
    /// Barricades spawned by a tracked barricade get the same two handlers, so they are culled and
    /// removed like created ones.
    /// </summary>
    private void OnCreateBarricade( object sender, EventValue<BarricadeBase> evt ) {
        BarricadeBase barricade = evt.value;
        barricade.OnDestroyBarricade += OnDestroyBarricade;
        barricade.OnCreateBarricade += OnCreateBarricade;
        barricades.Add( barricade );
    }

}
