/*
 * Drives a spawned car toward endX each frame and destroys it on arrival. Only its first click is
 * reported, through OnCarClickEvent. For the letter M the car stops, drains its battery bar to
 * zero, then speeds up from standstill to about maxSpeed.
 */
using System;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class RaceCar : ObjectSequence
{
    [Header("Settings")]
    public float endX;
    public float speed, maxSpeed, growthRate, fillSpeed;
    public Ease moveType = Ease.OutExpo;
    public bool stopCar;

    private bool onceClicked, accelerate;
    private const string askedLetter = "M";
    private string letter;

    /// <summary>
    /// Looked up under CurrentChild on every access, so it follows the child chosen by
    /// setCurrentChildIndex.
    /// </summary>
    public ScalingBar forceBar
    {
        get{
            return CurrentChild.GetComponentInChildren<ScalingBar>();
        }
    }

    public string Letter
    {
        get { return letter; }
        set { letter = value; }
    }

    public ObjectSequence LetterSequence
    {
        get
        {
            return CurrentChild.GetComponentInChildren<ObjectSequence>();
        }
    }

    public event UnityAction<bool, RaceCar> OnCarClickEvent;
    public void AddEvents()
    {
        // The click listener goes on the current child only, so this call must come after the
        // child is chosen, as SpawnCars does.
        CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += OnCarClick;
    }

    public void SetBatteryLevel()
    {
        // Random level between 10 and 90.
        forceBar.precentage = UnityEngine.Random.Range(10f, 90f);
    }

    public void FillBattery()
    {
        stopCar = true;
        // Tweens precentage down to 0 over fillSpeed seconds, then calls Accelerate.
        DOTween.To(() => forceBar.precentage, x => forceBar.precentage = x, 0, fillSpeed).OnComplete(Accelerate);
    }

    public void Accelerate()
    {
        accelerate = true;
        stopCar = false;
        // Speed restarts at zero, so the car ramps up by growthRate per second; the last step can
        // overshoot maxSpeed slightly.
        speed = 0.0f;
    }

    public void Update()
    {
        if (Application.isPlaying)
        {
            if (stopCar) return;
            if (accelerate && speed < maxSpeed)
            {
                speed += growthRate * Time.deltaTime;
            }
            var newSpeed = speed * Time.deltaTime;
            // MoveTowards never passes endX, so the x >= endX check is met exactly on arrival.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(endX, transform.position.y), newSpeed);
            if (transform.position.x >= endX)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnCarClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && !onceClicked)
        {
            // Set before anything else, so only the first click is ever reported.
            onceClicked = true;
            if(Letter == askedLetter)
            {
                if (OnCarClickEvent != null)
                {
                    OnCarClickEvent(true, this);
                }
                FillBattery();
            }
            else
            {
                if (OnCarClickEvent != null)
                {
                    OnCarClickEvent(false, this);
                }
            }
        }
    }
}
