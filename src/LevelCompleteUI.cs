/*
 * Reveals a level's results one line at a time. Go sets the par values and starts typing the level
 * name. Each ShowTextCRT types its text, holds it for a given time, then raises textComplete and
 * advances index, which Update uses to start the next line: shots, time, grade, and finally the
 * Continue button. Only one line is typed at a time, because the coroutines share dTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteUI : MonoBehaviour
{

    public LevelDat completeDat;

    public Text LevelName;
    public Text myShots, myTime, ParShots, ParTime, FinalGrade;
    public Button Continue;

    float dTime;
    /// <summary>
    /// Count of finished lines; values 1 to 3 start the next line and 4 shows Continue.
    /// </summary>
    int index;

    bool textComplete;

    private void Start()
    {

    }

    private void Update()
    {
        if (textComplete)
        {
            textComplete = false;
            switch (index)
            {
                case 1:
                    StartCoroutine(ShowTextCRT(myShots, completeDat.CurShot.ToString(), 2f));
                    break;
                case 2://time
                    StartCoroutine(ShowTextCRT(myTime, completeDat.CurTime.ToString(), 4f));
                    break;
                case 3://final grade
                    StartCoroutine(ShowTextCRT(FinalGrade, "A", 4f));
                    break;
                case 4:
                    Continue.gameObject.SetActive(true);
                    break;
            }
        }
    }

    public void Go(LevelDat _newDat)
    {
        completeDat = _newDat;
        Continue.gameObject.SetActive(false);

        dTime = 0;
        index = 0;
        textComplete = false;

        myShots.text = string.Empty;
        LevelName.text = string.Empty;
        myTime.text = string.Empty;
        FinalGrade.text = string.Empty;

        ParShots.text = completeDat.ShotPar.ToString();
        ParTime.text = completeDat.TargetTime.ToString();


        StartCoroutine(ShowTextCRT(LevelName, completeDat.SceneName, 3f));
    }

    IEnumerator ShowTextCRT(Text _t, string _line, float _time)
    {
        int curchar = 0;
        string currentString = string.Empty;

        bool flip = true;
        bool readingText = true;
        while (readingText)
        {
            if (currentString.Length < _line.Length)
            {
                // flip toggles every frame, so one character is added every other frame.
                flip = !flip;
                if (flip)
                {
                    // Substring uses curchar before the increment, so the first pass shows an
                    // empty string and "Lab" needs four reveals to be complete.
                    currentString = _line.Substring(0, curchar);
                    curchar++;
                    _t.text = currentString;
                }
            }

            // An empty line matches at once, so it skips typing and only holds for _time.
            if (currentString.Length == _line.Length)
            {
                // The hold timer starts only after the whole line is shown, so with _time 3 the
                // name stays on screen three seconds before the shots line begins.
                dTime += Time.deltaTime;
                if (dTime > _time)
                {
                    readingText = false;
                    textComplete = true;
                    dTime = 0;
                    index++;
                }
            }

            yield return null;
        }
    }

    public void GoNext()
    {
        // Loads the level's next scene through GameManager.
        GameManager.instance.MoveTo(completeDat.NextScene);
    }
}
