/*
 * Runs a letter race. SpawnCars keeps placing a RaceCar with a random letter on a random free
 * Track and makes sure at least one car in the scene shows M. Clicks arrive through
 * OnCarClickEvent: a wrong letter costs a life and removes the car, and a right one counts toward
 * toAsk. Update declares a win once enough M cars have been clicked and no M car is left in the
 * scene.
 */
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;
using UnityEngine;

public class M_LetterRaceGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner goodFX;
    public ParticleSystemCleaner badFX;
    public RaceCar carPrefab;
    public Track[] tracks;

    [Header("Settings")]
    public int toAsk;
    public float spawnX, spawnRate, time;
    [ReadOnly]
    public int goodClicks;

    Randomizer letterRandomnes;
    /// <summary>
    /// Child index of the letter M in the letter sequence.
    /// </summary>
    private const int goodLetterIndex = 5;

    //Sound
    private SoundManager sManager;
    private SoundClip goodFXSoundClip, badFXSoundClip;

    private bool HasValidCar
    {
        get
        {
            // Searches every RaceCar in the scene on each access, including correctly clicked cars
            // that are still driving to the end.
            var cars = FindObjectsOfType<RaceCar>();
            foreach(var car in cars)
            {
                if (car.Letter == "M")
                {
                    return true;
                }
            }
            return false;
        }
    }

    private Track FreeTrack
    {
        get
        {
            // Tracks are shuffled on every access, so the first unassigned track is a random one.
            // A destroyed car compares equal to null in Unity, which frees its track.
            ArrayUtils.randomize(ref tracks);
            foreach (var track in tracks)
            {
                if (track.assignedCar == null)
                {
                    return track;
                }
            }
            return null;
        }
    }

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip  = sManager.addSound(badFXClip, "SFX");

        letterRandomnes = new Randomizer(carPrefab.children[0].GetComponentInChildren<ObjectSequence>().children, false);
        // The first spawn comes after time seconds, then one every spawnRate seconds until the win
        // cancels it.
        InvokeRepeating("SpawnCars", time, spawnRate);
    }

    public void Update()
    {
        if (gameIsDead) return;

        if (goodClicks >= toAsk && !HasValidCar)
        {
            CancelInvoke("SpawnCars");
            Debug.Log("END GAME GOOD!");
            die(ExitVal.Win);
            return;
        }
    }

    public void SpawnCars()
    {
        var position     = Vector3.zero;
        Track initTrack = null;
        // FreeTrack is read twice and shuffles each time, so the two reads may return different
        // tracks, both free.
        if (FreeTrack == null) return;
        
        initTrack   = FreeTrack;
        position = initTrack.TrackPosition;
        var car = Instantiate(carPrefab, position, transform.rotation);
        car.setRandomCurrentChildIndex();
        car.AddEvents();
        car.OnCarClickEvent += Car_OnCarClickEvent;

        car.LetterSequence.setCurrentChildIndex(letterRandomnes.getRandom(true));
        car.Letter = car.LetterSequence.CurrentChild.name;

        // The search includes the car just created, so a randomly drawn M is kept; otherwise this
        // car is forced to show M.
        if (!HasValidCar)
        {
            car.LetterSequence.setCurrentChildIndex(goodLetterIndex);
            car.Letter = "M";
        }

        car.SetBatteryLevel();
        // The assignment marks the track busy until the car is destroyed.
        initTrack.assignedCar = car;
    }

    private void Car_OnCarClickEvent(bool good, RaceCar car)
    {
        if (!good)
        {
            if (lifeHud != null)
            {
                if (lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(ExitVal.Lose);
                    return;
                }
            }

            badFXSoundClip.Play();
            Instantiate(badFX, car.transform.position, transform.rotation);
            // Removing the car frees its track for a later spawn.
            Destroy(car.gameObject);
        }
        else
        {
            goodFXSoundClip.Play();
            goodClicks++;
            Instantiate(goodFX, car.transform.position, transform.rotation);
        }
    }
}
