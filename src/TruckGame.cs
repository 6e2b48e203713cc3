/*
 * Drives a truck along a route built once in Start from chained TruckPath segments, pausing at
 * stops for a question. The route starts with the starting path's points, then adds the points of
 * a connected path chosen at each step until a segment has no connections. The whole polyline is
 * tweened over pathDuration seconds. Entering a collider whose name starts with "Stop" pauses the
 * tween and asks tQuestion. A good answer resumes the tween and hides that stop, and finishing the
 * path ends the question as a win.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using System.Collections.Generic;
using UnityEngine;

public class TruckGame : MonoBehaviour {
    public TruckQuestion tQuestion;
    public TruckPath startingPath;
    public Transform truck;
    public Tween pathTween;
    private GameObject lastStop;

    public float pathDuration = 100f;
    List<Vector3> actualPath = new List<Vector3>();

    public void Start () {
        TruckPath currentPath = startingPath;

        for(int j = 0; j < currentPath.points.Length; j++) {
            actualPath.Add(currentPath.points[j].position);
        }

        // The loop ends only when SelectPath returns null, at a segment whose connectedPaths is
        // null or empty.
        while (currentPath != null) {
            currentPath = SelectPath(currentPath);

            if(currentPath != null) {
                for(int j = 0; j < currentPath.points.Length; j++) {
                    actualPath.Add(currentPath.points[j].position);
                }
            }
            

            
        }

        pathTween = truck.DOPath(actualPath.ToArray(), pathDuration, PathType.Linear, PathMode.Full3D, 10).SetLookAt(0f).SetEase(Ease.Linear).OnComplete(GameDone);

        truck.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += TruckGame_ColliderEntered;

        tQuestion.Initalize();
        tQuestion.QuestionAnswered += TQuestion_QuestionAnswered;
    }

    private void GameDone()
    {
        tQuestion.die(ExitVal.Win);
    }

    private void TQuestion_QuestionAnswered (bool good)
    {
        if (good){
            pathTween.Play();
            lastStop.SetActive(false);
        }
    }

    private void TruckGame_ColliderEntered (ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.StartsWith("Stop")) {
            eventTarget.enabled = false;
            pathTween.Pause();
            tQuestion.AskQuestion();
            lastStop = other.gameObject;
        }
    }

    void Update () {
    }

    TruckPath SelectPath (TruckPath currentPath)
    {
        if (currentPath.connectedPaths  == null) {
            return null;
        }

        if (currentPath.connectedPaths.Length == 0) {
            return null;
        }

        if (currentPath.connectedPaths.Length == 1)
            return currentPath.connectedPaths[0];

        // Only the first two connected paths can be chosen, each with even odds.
        int path = Random.Range(0f, 1f) < 0.5 ? 0 : 1;

        if (currentPath == startingPath)
            Debug.Log(path);

        return currentPath.connectedPaths[path];
    }
}
