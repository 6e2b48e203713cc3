/*
 * Drives a menu button: chapter buttons open a chapter or the intro movie when clicked, and locked
 * chapter buttons are greyed and open a buy box instead. Start decides which handler a button
 * gets, unlocking it when the game is owned or the object is named cap1 or intro. Hover entry
 * plays a sound, sets the hand cursor, wobbles the button and enables its shine; exit restores the
 * cursor, rotation and shine.
 */
using UnityEngine;

using DG.Tweening;

using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.Interface.InterfacePlayList;

using EduUtils.Interface.Events;
using EduUtils.Data;

public class InterfacceRoboLisaButton : InterfaceButton
{
    /// <summary>
    /// Only takes effect when a _2dxFX_Shiny_Reflect component sits on the same object.
    /// </summary>
    public bool useShinyReflect = true;

    /// <summary>
    /// Read only by the intro button on mobile, to play the intro from streaming assets.
    /// </summary>
    public bool isIntroOffline;
        
    /// <summary>
    /// Chapter buttons can be locked and navigate on click; other buttons get hover effects and a
    /// cursor reset on click only.
    /// </summary>
    public bool isChapterButton = true;
    public bool rotateTarget = true;

    public bool useSoundEffect = true;

    public AudioClip mouseOverClip;

    MouseEventSystem mouseEventSystem;

    _2dxFX_Shiny_Reflect button_shinyReflect;
    
    SpriteRenderer border;

    SoundClip mouseOverSoundClip;

    public void Start()
    {
        if (isChapterButton)
        {
            // Unlocked when the game is owned, or for the objects named cap1 and intro regardless
            // of ownership.
            if(MainInterface.ownsGame || name == "cap1" || name == "intro")
            {
                mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
                MouseEventProccessor.Instance.captureMouseMouveEvents = true;
                mouseEventSystem.MouseEvent += HandleMouseEvent;
            }else{

                // Locked buttons are greyed and only get the handler that opens the buy box, so
                // they show no hover sound, cursor change, wobble or shine.
                this.gameObject.AddComponent<_2dxFX_GrayScale>();

                mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();

                MouseEventProccessor.Instance.captureMouseMouveEvents = true;
                mouseEventSystem.MouseEvent += showBuyBox;
            }


        }

        else
        {
            mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            mouseEventSystem.MouseEvent += HandleMouseEvent;
        }

        // Created for every button, locked or not, though only HandleMouseEvent plays it.
        mouseOverSoundClip = SoundManager.getInstance().addSound(mouseOverClip, "SFX");

        // May be null; both shine toggles check for that.
        button_shinyReflect = GetComponent<_2dxFX_Shiny_Reflect>();
    }

    void HandleMouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (isChapterButton)
            {                
                openCap();
            }
            // Clicks restore the default cursor with the same hotspot used for the hand cursor.
            Cursor.SetCursor(null, new Vector2(36, 0), CursorMode.Auto);
        }

        if (type == MouseEventType.ENTER)
        {
            if (useSoundEffect)
            {
                // Stops all other sounds first, so hover sounds from quickly crossing several
                // buttons don't stack.
                SoundManager.getInstance().CleanUp();
                SoundManager.getInstance().StopAll();
                mouseOverSoundClip.Play();
            }

            Cursor.SetCursor(handCursor, new Vector2(36, 0), CursorMode.Auto);

            if (rotateTarget)
            {
                // Kills running tweens on the transform without completing them, so the new wobble
                // doesn't fight an earlier enter or exit tween; rotation then restarts from
                // upright.
                transform.DOKill(false);
                transform.rotation = Quaternion.Euler(Vector3.zero);
                // Tilts by -10 or +10 degrees on z with about equal odds, easing with an elastic
                // overshoot.
                transform.DORotate(new Vector3(0, 0, Random.value >= 0.5 ? -10 : 10), 0.5f).SetEase(Ease.OutElastic);
            }

            if (useShinyReflect && button_shinyReflect != null)
                button_shinyReflect.enabled = true;
        }

        if (type == MouseEventType.EXIT)
        {
            Cursor.SetCursor(null, new Vector2(36, 0), CursorMode.Auto);

            if (rotateTarget)
            {
                transform.DOKill(false);
                // Returns to zero rotation from wherever the enter tween stopped.
                transform.DORotate(Vector2.zero, 0.5f).SetEase(Ease.OutElastic);
            }

            if (useShinyReflect && button_shinyReflect != null)
                button_shinyReflect.enabled = false;
        }
    }

    private void showBuyBox(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            // Hands the click to the scene's MainInterface, found by search at click time.
            FindObjectOfType<MainInterface>().showBuyBox(target, type);
        }
    }

    void openCap()
    {
        if (name != "intro")
        {
            // Object names must be cap followed by an integer; the 1-based number is stored
            // 0-based, so cap3 gives chapter index 2, and a name that doesn't parse throws.
            ActionList.currentChapterIndex = int.Parse(gameObject.name.Replace("cap", string.Empty)) - 1;
            // Restarts the chosen chapter at its first action before navigation starts.
            ActionList.currentChapter.Reset();

            NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(NavigationEventParams.EventType.START,
                                                                                                         NavigationEventParams.NavigationTargetType.CAPITOL,
                                                                                                         string.Empty)
                                                                               );
        }
        else
        {
            MovieConfig.MovieType movie_type = MovieConfig.MovieType.NORMAL;
            // Offline intro buttons on mobile play from streaming assets; every other case uses
            // the normal movie type.
            if (Application.isMobilePlatform && isIntroOffline)
            {
                // on mobile, play the intro bundled with the app
                movie_type = MovieConfig.MovieType.STREAMING_ASSETS;
            }
            MovieConfig.Create("intro.mp4", "Interface", "Interface", true, true, false, false, false, movie_type, false);

            NavigationEventSystem.getInstance().dispatchNavivigationStartEvent( new NavigationEventParams(NavigationEventParams.EventType.START, 
                                                                                                          NavigationEventParams.NavigationTargetType.MOVIE, 
                                                                                                          string.Empty)
                                                                              );
        }
    }
}
