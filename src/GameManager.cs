/*
 * A persistent singleton that keeps the respawn point and passes level results between scenes.
 * LevelComplete stores the results and loads the in-between scene, where OnSceneLoaded hands them
 * to LevelCompleteUI; every other scene except the title resets the save point and starts the
 * entrance elevator. A player death hides the player and spawns particles, and after two seconds
 * QuickLoad restores the player at the saved position.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    LevelDat results;
    Vector3 SavedPosition;
    public GameObject deathPart;
    GameObject deathRef;

    GameObject myPlayer;
    /// <summary>
    /// Caches the tagged player and searches again once the cached object is destroyed, as happens
    /// after a scene load.
    /// </summary>
    public GameObject player
    {
        get
        {
            if (myPlayer == null)
            {
                myPlayer = GameObject.FindGameObjectWithTag("Player");
            }
            return myPlayer;
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            // A duplicate from a reloaded scene removes itself and returns before subscribing, so
            // the handler is registered only once.
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void LevelComplete(LevelDat _dat)
    {
        results = _dat;
        SceneManager.LoadScene("InBetweenScene");
    }

    public void MoveTo(string _SceneName)
    {
        SceneManager.LoadScene(_SceneName);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "TitleScreen")
            return;
        else if (scene.name == "InBetweenScene")
        {
            LevelCompleteUI ui = FindObjectOfType<LevelCompleteUI>();
            ui.Go(results);
        }
        else
        {
            // The start position is the default save point until a checkpoint or the entrance
            // elevator replaces it.
            SavedPosition = player.transform.position;
            ElevatorScript[] ses = FindObjectsOfType<ElevatorScript>();
            for (int i = 0; i < ses.Length; i++)
            {
                if (ses[i].EnteranceElevator)
                {
                    ses[i].LevelEnterance();
                    // Only the first entrance elevator found is started.
                    break;
                }
            }

        }
    }

    public void QuickSave(Vector3 pos)
    {
        this.SavedPosition = pos;
    }

    public void QuickLoad()
    {
        player.transform.position = SavedPosition;
        player.GetComponent<PlayerInfo>().dead = false;
        player.SetActive(true);
    }

    public void PlayerDeath()
    {
        player.SetActive(false);
        Instantiate(deathPart, player.transform.position, Quaternion.identity);

        // Unity's bool conversion is false for a missing or destroyed projectile.
        if (player.GetComponent<PlayerShoot>().activeProjectile)
        {
            Destroy(player.GetComponent<PlayerShoot>().activeProjectile.gameObject);
        }

        StartCoroutine(deathCRT());
    }

    IEnumerator deathCRT()
    {
        yield return new WaitForSeconds(2f);
        QuickLoad();
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    IEnumerator GoToNextScene(LevelDat _dat)
    {
        // Waits four seconds, then loads the scene named by the level data.
        yield return new WaitForSeconds(4f);
        SceneManager.LoadScene(_dat.NextScene);
    }
}
