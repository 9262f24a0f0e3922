/*
 * Controls the player during a run. A press starts the run, and while GC.move and GC.canMove are
 * true the object follows the pointer. Distance is recorded as twice the height above the start
 * point. Releasing pauses the game with timeScale 0 and starts a 5 second countdown. Pressing
 * again resumes, and a countdown that reaches zero ends the game with "Player" as the killer. A
 * trigger tagged EdgeL or EdgeR feeds the achievement timers, and any other trigger ends the game
 * unless godmode is on.
 */
using UnityEngine;
using System.Collections;

public class Drag : MonoBehaviour
{
    public float scaleTo;
    public GameObject[] bubbleParticleBot;
    public GameObject bubbleParticlePlayer;
    public GameObject bubbleParticleChoke;
    public GameObject player;
    public GameObject ring;
    float startZ;
    Vector3 touchVec;
    Vector2 touchVec2;
    Transform tr;
    Transform startPoint;
    int counter;
    bool move;
    bool canMove;
    /// <summary>
    /// Raised in OnMouseDown each time a run starts. AverageLine, DeathPointsManager and
    /// DistanceText react to it.
    /// </summary>
    public static event System.Action DragStartEvent;
    Achievements achievements;
    ParticleSystem bubbleParticleSystem;
    bool dontMove;
    BoxCollider2D boxCollider;
    bool start;
    float distance;
    int bestScore;
    bool pause;
    float pauseTime;
    float dieTimer;
    // Use this for initialization
    void Awake()
    {
        boxCollider = gameObject.GetComponent<BoxCollider2D>();
        achievements = Achievements.ach;
        startZ = transform.localPosition.z;
        tr = this.transform;
        startPoint = GameController.GC.startPoint;
        // With a single touch, Input.mousePosition follows one finger.
        Input.multiTouchEnabled = false;
        bubbleParticleSystem = bubbleParticlePlayer.particleSystem;
    }

    // Use this for initialization
    void Start()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0f, "easetype", "linear"));
        StartCoroutine(LateStart());
        bestScore = GameController.GC.bestScore;


    }

    IEnumerator LateStart()
    {
        // Play input opens 0.1 s after Start, through GC.canMove.
        yield return new WaitForSeconds(0.1f);
        GameController.GC.canMove = true;
    }


    void Update()
    {
        if (GameController.GC.move && GameController.GC.canMove)
        {
            touchVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchVec.z = startZ;
            // A pointer within 0.01 units of the player in both x and y counts as not moving. Only
            // a change between moving and still starts or stops the dontMove achievement timer.
            if (touchVec.x <= tr.position.x + 0.01f && touchVec.x >= tr.position.x - 0.01f && touchVec.y <= tr.position.y + 0.01f && touchVec.y >= tr.position.y - 0.01f)
            {
                if (!dontMove)
                {
                    dontMove = true;
                    achievements.StartDontMove();
                }
            }
            else
            {
                if (dontMove)
                {
                    dontMove = false;
                    achievements.StopDontMove();
                }
            }

            tr.position = touchVec;
            bubbleParticleSystem.startSpeed = GameController.GC.speed / 2;
            // Distance only ever grows. For example, y = 12 with the start point at 2 gives 20.
            // The record sound plays once per Drag instance, when the whole distance passes a best
            // score that is above zero.
            if ((tr.position.y - startPoint.position.y) * 2 > GameController.GC.distance)
            {
                distance = (tr.position.y - startPoint.position.y) * 2;
                GameController.GC.distance = distance;
                if ((int)distance > bestScore && counter == 0 && bestScore > 0)
                {
                    counter = 1;
                    SoundManager.instance.PlayRecordSound(0);
                }
            }
        }
        if (pause && !QuitPopup.quitPopupActive)
        {
            // The countdown uses unscaledDeltaTime because timeScale is 0 while paused, and it
            // freezes while the quit popup is open. Convert.ToInt32 rounds to the nearest whole
            // number, so a dieTimer of 1.3 shows "4 S.". At 5 seconds, time restarts only so that
            // LateMouseUp can end the game.
            if (5 - dieTimer <= 0)
            {
                pause = false;
                GameController.GC.move = true;
                Time.timeScale = 1;
                DistanceText.ShowText();
                UI.ui.HidePause();
                LateMouseUp();
            }
            else
            {
                UI.ui.pauseText.text = System.Convert.ToInt32(5 - dieTimer) + " S.";
            }
            dieTimer += Time.unscaledDeltaTime;
        }
    }

    void OnMouseDown()
    {

        // A new run needs movement allowed, the loader finished and no pause. The start flag set
        // at the end is what lets OnMouseUp pause.
        if (GameController.GC.canMove && Loader.loaded && !pause)
        {
            GameController.sessionGame++;

            var parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("starts_per_session", "gameplay_start_" + GameController.sessionGame);
            UnityAnalyticsIntegration.instance.CustomEvent("gameplay_start", parameters);

            UI.ui.startText.SetActive(false);
            GameController.GC.canAddsShow = false;
            bubbleParticleBot[0].SetActive(true);
            bubbleParticleBot[1].SetActive(true);
            bubbleParticlePlayer.SetActive(true);
            player.GetComponent<Animator>().SetTrigger("StartScale");
            // Enlarges the collider for the swimming pose once the run starts.
            boxCollider.size = new Vector2(0.35f, 0.8f);
            boxCollider.center = new Vector2(0, -0.13f);
            SoundManager.instance.PlayBubblesStartSound(0);
            SoundManager.instance.PlayWaterloop(0);
            if (DragStartEvent != null)
                DragStartEvent();
            // The start speed is applied only when speed is 0, so a speed already set is kept.
            if (GameController.GC.speed == 0)
                GameController.GC.speed = GameController.GC.startSpeed;
            touchVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchVec.z = startZ;
            tr.localPosition = touchVec;
            GameController.GC.move = true;
            start = true;
        }
        else if (pause && !QuitPopup.quitPopupActive)
        {
            // A press during the countdown resumes the run and hides the ring. The timer is reset
            // on the next pause.
            pause = false;
            GameController.GC.move = true;
            Time.timeScale = 1;
            DistanceText.ShowText();
            UI.ui.HidePause();

            ring.SetActive(false);
        }
    }

    void OnMouseUp()
    {
        if (GameController.GC.canMove && start)
        {
            // Pausing freezes scaled time and FixedUpdate, so distance texts and lines stop
            // updating.
            Time.timeScale = 0;
            GameController.GC.move = false;
            pause = true;
            DistanceText.HideText();
            UI.ui.ShowPause();
            pauseTime = Time.realtimeSinceStartup;
            dieTimer = 0;
            ring.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the run when the pause countdown runs out. It stops the achievement timers first, so
    /// none keep counting after game over.
    /// </summary>
    void LateMouseUp()
    {
        if (dontMove)
        {
            dontMove = false;
            achievements.StopDontMove();
        }
        ring.SetActive(false);
        GameController.GC.move = false;
        GameController.GC.canMove = false;
        bubbleParticleSystem.Stop();
        bubbleParticleChoke.SetActive(true);
        achievements.StopEdgeL();
        achievements.StopEdgeR();
        GameController.GC.killedByStr = "Player";
        GameController.GC.GameOver();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // After game over canMove is false, so later contacts are ignored. Non-edge triggers stop
        // the bubbles even in godmode.
        if (GameController.GC.canMove)
        {
            if (other.tag == "EdgeL")
                achievements.StartEdgeL();
            else if (other.tag == "EdgeR")
                achievements.StartEdgeR();
            else
            {
                bubbleParticleSystem.Stop();
                if (!GameController.GC.godmode)
                {
                    achievements.StopEdgeL();
                    achievements.StopEdgeR();
                    if (dontMove)
                    {
                        dontMove = false;
                        achievements.StopDontMove();
                    }
                    bubbleParticleChoke.SetActive(true);
                    // The killer is the collider's parent, or one level higher when that parent's
                    // own parent is not named "StartPoint". "Octopus(Clone)" is shortened to
                    // "Octopus".
                    Transform trap = other.gameObject.transform.parent;
                    if (trap.parent.name != "StartPoint")
                        trap = trap.parent;
                    string killedBy = trap.name;
                    if (killedBy == "Octopus(Clone)")
                        killedBy = "Octopus";
                    GameController.GC.killedByStr = killedBy;
                    GameController.GC.GameOver();
                    GameController.GC.canMove = false;
                }
            }
        }
    }

    /// <summary>
    /// Not gated by canMove, so edge timers still stop after game over.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "EdgeL")
            achievements.StopEdgeL();
        else if (other.tag == "EdgeR")
            achievements.StopEdgeR();
    }
}
