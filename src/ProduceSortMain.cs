/*
 * Runs the produce-sorting game. ProduceSpawner sends one produce at a time along its path. When
 * it arrives, the boxes slide in, and the player must click the box whose position in boxes equals
 * the produce's CurrentChildIndex. A correct click sends the produce along that box's path points
 * and locks all boxes. Arrival at the box plays the stars effect, and when the particles finish
 * the round is counted and a new produce spawns, or the game is won after toAsk rounds. A wrong
 * click costs a life when lifeHud is set and disables that box.
 */
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine;
using EduUtils.Visual;
using UnityEngine.UI;
using UnityEngine.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using System;
using DG.Tweening;

public class ProduceSortMain : MainGameScript {

    [Header("References")]
    public LifeHUD lifeHud;

    public AudioClip clickFXClip, goodFXClip, badFXClip;
    public ParticleSystemCleaner starsFXParticleSystem;

    public ProduceSpawner spawner;
    public ProduceBox[] boxes;

    [Space(10)]
    [Header("Settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;
    ProduceBox currentClickedBox;
    private SoundManager sManager;
    SoundClip clickFXSoundclip, badFXSoundclip, goodFXSoundclip;

    private void Start() {
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();
        this.clickFXSoundclip = sManager.addSound(this.clickFXClip, SoundFormatEnum.SFX.ToString());
        this.goodFXSoundclip = sManager.addSound(this.goodFXClip, SoundFormatEnum.SFX.ToString());
        this.badFXSoundclip = sManager.addSound(this.badFXClip, SoundFormatEnum.SFX.ToString());
        foreach (ProduceBox b in boxes) {
            b.gameObject.AddComponent<ProduceBoxMouseEvent>().MouseEvent += OnBoxClick;
        }
        spawner.OnProduceReachedPoint += ProccessPathDone;
    }

    /// <summary>
    /// Actiuni de facut cand obiectul produs ajuns la capatul path-ului
    /// </summary>
    /// <param name="isBoxPath"></param>
    private void ProccessPathDone(bool isBoxPath) {
        // Reaching the end of the spawn path re-enables every box collider, including ones
        // switched off by wrong clicks, and slides the boxes in; each box turns interactable when
        // its own tween ends.
        if (!isBoxPath) {
            foreach (ProduceBox box in boxes) {
                box.GetComponent<Collider2D>().enabled = true;
                box.Move();
            }
        }
        else {
            this.sManager.CleanUp();
            goodFXSoundclip.Play();
            // The stars appear at the box chosen in OnBoxClick, which must already be set because
            // only a correct click starts a box path.
            Instantiate(starsFXParticleSystem, this.currentClickedBox.transform.position, Quaternion.identity).ParticleSystemDone += ProduceSortMain_ParticleSystemDone;
            // Stops every running tween, the box slides included; the boxes stay locked from the
            // correct click until the next Move completes.
            DOTween.KillAll(false);
        }
    }

    private void ProduceSortMain_ParticleSystemDone(ParticleSystemEvent target) {
        // Rounds are counted only when the stars finish, so toAsk counts correctly sorted produce.
        this.asked++;
        if (this.asked >= this.toAsk) {
            if (this.gameIsDead) {
                return;
            }
            Debug.Log("END GAME GOOD!");
            die(ExitVal.Win);
        }
        else {
            Debug.Log("Spawn new produce!");
            this.sManager.CleanUp();
            this.spawner.Spawn();
        }
    }

    /// <summary>
    /// Eveneimentul de cand e apasata o cutie oarecare
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnBoxClick(ProduceBox target, MouseEventType type) {
        if (type == MouseEventType.CLICK && !this.gameIsDead) {
            this.sManager.CleanUp();
            if (!target.interactable) {
                return;
            }
            // After a box path the spawner destroys the produce, and a destroyed Unity object
            // compares equal to null, so clicks between rounds stop here.
            if (this.spawner.SpawnedProduce == null) {
                return;
            }
            if (this.spawner.SpawnedProduce.isDisabled || this.spawner.SpawnedProduce.isSelected) {
                return;
            }
            // Matching uses array order, so boxes must be listed in the same order as the produce
            // prefab's type children, e.g. box 0 for type 0.
            if (this.spawner.SpawnedProduce.CurrentChildIndex == Array.IndexOf<ProduceBox>(this.boxes, target)) { //completat bine
                clickFXSoundclip.Play();
                Vector3[] points = toVector3(target.atachedPathPoints);
                // The path is built from the box's point transforms as they stand at the moment of
                // the click.
                this.spawner.SpawnedProduce.DoPath(points, 1, true);
                // Stopping the timer keeps the spawner from replacing the produce while it travels
                // to the box.
                this.spawner.SpawnedProduce.KillTimer();
                this.spawner.SpawnedProduce.isSelected = true;
                this.currentClickedBox = target;
                // All boxes lock after a correct pick so a second click cannot restart the path.
                foreach (ProduceBox b in this.boxes) {
                    b.interactable = false;
                }
            }
            else {
                if (this.lifeHud != null) {
                    if (this.lifeHud.decreaseLifes() <= 0) {
                        if (this.gameIsDead) {
                            return;
                        }
                        Debug.Log("END GAME BAD!");
                        die(ExitVal.Lose);
                        return;
                    }
                }
                //ceva gresit
                badFXSoundclip.Play();
                // Disabling the collider keeps the wrong box from being clicked again for this
                // produce; the next spawn-path arrival turns it back on.
                target.GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    private Vector3[] toVector3(Transform[] transformPoints) {
        Vector3[] vec = new Vector3[transformPoints.Length];
        for (int i = 0; i < vec.Length; i++) {
            vec[i] = transformPoints[i].position;
        }
        return vec;
    }
}
