/*
 * Per-level settings and live counters, published through a static instance. Awake resets the shot
 * and time counters and enables the tool tabs that match the allowed bullet types; Update adds
 * frame time to CurTime.
 */
using UnityEngine;

public class LevelDat : MonoBehaviour {

    public static LevelDat instance;

    public int ShotPar;
    public int CurShot;
    public float TargetTime;
    public float WorstTime;
    public float CurTime;

    public float minYBound = -100f;

    public string SceneName;
    public string NextScene;

    [Header("Bullet Types")]
    public bool CanUseNorm = true;
    public bool CanUseBouncy = true;
    public bool CanUseSticky = true;

    UIController ui;

    private void Awake()
    {
        instance = this;
        this.CurShot = 0;
        this.CurTime = 0;
        ui = FindObjectOfType<UIController>();

        // Tab indexes 0, 1 and 2 follow the Linear, Bouncy and Sticky order of
        // PlayerShoot.Projectiles.
        ui.uiToolTabs[0].enabled = CanUseNorm;
        ui.uiToolTabs[1].enabled = CanUseBouncy;
        ui.uiToolTabs[2].enabled = CanUseSticky;
    }

    private void Update()
    {
        CurTime += Time.deltaTime;
    }
}
