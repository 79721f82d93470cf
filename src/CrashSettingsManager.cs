/*
 * Keeps game-setup choices in step between inspector fields, on-screen labels and PlayerPrefs: a
 * difficulty tier, plus an opponent count and spawn delay for each of three modes (tank, car,
 * survival). Start loads each stored value into its field, or seeds PlayerPrefs from the field
 * default when no value is stored. The public Set methods each take a bool for up or down, step
 * their value by one, clamp it to the matching min/max fields and write it straight back. Update
 * redraws every label each frame from the fields. Every key is prefixed with
 * VehicleList.Instance.getPrefsPrefix(), so that instance must exist before Start runs.
 */
using UnityEngine;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;					//fo serializing and de-serializing the XML	
using System.Xml.Linq;							// for reading XML with LINQ 
using LitJson;
using UnityEngine.UI;

public class CrashSettingsManager : MonoBehaviour
{
    /// <summary>
    /// Parallel tables read at currentDifficultyLevelIndex. SetDifficulty bounds the index by
    /// difficultyLevel.Length, so each other array needs at least that many entries or an index
    /// read fails.
    /// </summary>
    public string[] difficultyName;
    /// <summary>
    /// Only its Length is used, as the upper bound for the tier index.
    /// </summary>
    public int[] difficultyLevel;
    public int[] levelOpponentValues;
    public float[] exploderValuesAI;
    public float[] exploderValuesPlayer;
    public float[] cashModifier;

    //UI stuff
    public Text difficultyLabel;
    public Text difficultyDesc;

    /// <summary>
    /// Update sets the text of these labels every frame with no null check, so all of them must be
    /// assigned in the inspector.
    /// </summary>
    public Text oppCountLabel;
    public Text spawnDelayLabel;

    public Text oppCountLabelCar;
    public Text spawnDelayLabelCar;

    public Text oppCountLabelSurvival;
    public Text spawnDelayLabelSurvival;

    /// <summary>
    /// The default index of 1 requires every difficulty array to hold at least two entries.
    /// </summary>
    [Header("War Machines")]
    public int currentDifficultyLevelIndex = 1;

    /// <summary>
    /// The tank count starts at 4 within the 2..9 range. The delay is a float here but is persisted
    /// as a whole number.
    /// </summary>
    [Header("TANK")]
    public int opponentCount = 4;
    public float spawnDelay = 7f;
    public int minOppCount = 2;
    public int maxOppCount = 9;
    public float minSpawnDelay = 5f;
    public float maxSpawnDelay = 10f;

    [Header("CAR")]
    public int opponentCountCar = 3;
    public float spawnDelayCar = 7f;
    public int minOppCountCar = 2;
    public int maxOppCountCar = 9;
    public float minSpawnDelayCar = 5f;
    public float maxSpawnDelayCar = 10f;

    [Header("Survival")]
    public int opponentCountSurvival = 4;
    public float spawnDelaySurvival = 7f;
    public int minOppCountSurvival = 2;
    public int maxOppCountSurvival = 9;
    public float minSpawnDelaySurvival = 5f;
    public float maxSpawnDelaySurvival = 10f;

    // Use this for initialization
    void Start()
    {
        PlayerPrefs.DeleteKey(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevel");

        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevel"))
        {
            currentDifficultyLevelIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevel");
            Debug.Log("Difficulty Level (Index/Start()): " + currentDifficultyLevelIndex);
            // Packs the current tier's row as "opponents,exploderAI,exploderPlayer,cash". The
            // floats use the invariant culture so they always print '.' and never add a comma that
            // would split a field, e.g. 6, 0.5, 1, 1.25 gives "6,0.5,1,1.25".
            var prefsValues = levelOpponentValues[currentDifficultyLevelIndex] + "," + exploderValuesAI[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture) + "," + exploderValuesPlayer[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture) + "," + cashModifier[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevelValues", prefsValues);
            Debug.Log("Setting prefs values: " + prefsValues);
        }
        else
        {
            // Stores the default tier, then writes its matching values row so the index key and
            // the row key agree.
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevel", currentDifficultyLevelIndex);
            var prefsValues = levelOpponentValues[currentDifficultyLevelIndex] + "," + exploderValuesAI[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture) + "," + exploderValuesPlayer[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture) + "," + cashModifier[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevelValues", prefsValues);
        }


        /// //TANK
        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsTank"))
        {
            // The stored count replaces the inspector default and is not clamped against
            // minOppCount/maxOppCount here.
            opponentCount = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsTank");
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsTank", opponentCount);
        }

        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayTank"))
        {
            // The delay round-trips through an int key, so an inspector value like 7.4 is saved as
            // 7 and loads back as 7.
            spawnDelay = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayTank");
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayTank", Mathf.RoundToInt(spawnDelay));
        }

        /// //CAR
        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsCar"))
        {
            // Same load-or-seed pattern as the tank keys, using the car fields.
            opponentCountCar = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsCar");
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsCar", opponentCountCar);
        }

        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayCar"))
        {
            spawnDelayCar = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayCar");
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayCar", Mathf.RoundToInt(spawnDelayCar));
        }

        /// //Survival
        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsSurvival"))
        {
            // Same load-or-seed pattern for survival mode.
            opponentCountSurvival = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsSurvival");
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsSurvival", opponentCountSurvival);
        }

        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_spawnDelaySurvival"))
        {
            spawnDelaySurvival = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelaySurvival");
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelaySurvival", Mathf.RoundToInt(spawnDelaySurvival));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Labels are rebuilt from the fields each frame, so the Set methods only change fields and
        // never touch the UI.
        oppCountLabel.text = opponentCount.ToString();
        spawnDelayLabel.text = spawnDelay.ToString();

        oppCountLabelCar.text = opponentCountCar.ToString();
        spawnDelayLabelCar.text = spawnDelayCar.ToString();

        oppCountLabelSurvival.text = opponentCountSurvival.ToString();
        spawnDelayLabelSurvival.text = spawnDelaySurvival.ToString();

        difficultyLabel.text = difficultyName[currentDifficultyLevelIndex];
        // Shows the cash modifier as a percentage, e.g. 1.25 gives "125%". Unlike the stored row,
        // this text uses the current culture.
        difficultyDesc.text = "Wave size: " + levelOpponentValues[currentDifficultyLevelIndex].ToString() + ", Cash: " + (cashModifier[currentDifficultyLevelIndex] *100f).ToString() + "%";
    }

    /// <summary>
    /// Moves the tier one step, clamps it to 0..difficultyLevel.Length-1, then persists the index
    /// and the tier's values row. With three tiers, index 2 stepped up becomes 3, which is &gt;= 2,
    /// so it resets to 2.
    /// </summary>
    public void SetDifficulty(bool increase)
    {
        if (increase == true)
        {
            currentDifficultyLevelIndex += 1;
            if (currentDifficultyLevelIndex >= difficultyLevel.Length - 1)
            {
                currentDifficultyLevelIndex = difficultyLevel.Length - 1;
            }
        }
        else
        {
            currentDifficultyLevelIndex -= 1;
            if (currentDifficultyLevelIndex <= 0)
            {
                currentDifficultyLevelIndex = 0;
            }
        }
        Debug.Log("Difficulty Level (Index): " + currentDifficultyLevelIndex);

        ///Set the Prefs Values
        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevel", currentDifficultyLevelIndex);

        //set the enemy ammount of units 
        var prefsValues = levelOpponentValues[currentDifficultyLevelIndex] + "," + exploderValuesAI[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture) + "," + exploderValuesPlayer[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture) + "," + cashModifier[currentDifficultyLevelIndex].ToString(CultureInfo.InvariantCulture);
        // Uses the same row layout as Start, so code reading this key sees one format whichever
        // path wrote it.
        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "_difficultyLevelValues", prefsValues);
        Debug.Log("Setting prefs values: " + prefsValues);
    }


    /// <summary>
    /// Steps the car count by one and clamps it to minOppCountCar..maxOppCountCar before saving.
    /// With the defaults, 9 up gives 10, clamped back to 9, and 2 down gives 1, raised back to 2.
    /// </summary>
    public void SetOpponentCountCar(bool increase)
    {

        if (increase == true)
        {
            opponentCountCar += 1;

            if (opponentCountCar >= maxOppCountCar)
            {
                opponentCountCar = maxOppCountCar;
            }
        }
        else
        {
            opponentCountCar -= 1;
            if (opponentCountCar <= minOppCountCar)
            {
                opponentCountCar = minOppCountCar;
            }
        }

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsCar", opponentCountCar);
    }


    /// <summary>
    /// Same step, clamp and save as the car version, using the survival bounds and key.
    /// </summary>
    public void SetOpponentCountSurvival(bool increase)
    {

        if (increase == true)
        {
            opponentCountSurvival += 1;

            if (opponentCountSurvival >= maxOppCountSurvival)
            {
                opponentCountSurvival = maxOppCountSurvival;
            }
        }
        else
        {
            opponentCountSurvival -= 1;
            if (opponentCountSurvival <= minOppCountSurvival)
            {
                opponentCountSurvival = minOppCountSurvival;
            }
        }

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsSurvival", opponentCountSurvival);
    }

    /// <summary>
    /// Opponents
    /// </summary>
    /// <param name="increase"></param>
    public void SetOpponentCount(bool increase)
    {

        // Tank count: one step, clamped to minOppCount..maxOppCount, then saved under the tank
        // key.
        if (increase == true)
        {
            opponentCount += 1;

            if (opponentCount >= maxOppCount)
            {
                opponentCount = maxOppCount;
            }
        }
        else
        {
            opponentCount -= 1;
            if (opponentCount <= minOppCount)
            {
                opponentCount = minOppCount;
            }
        }

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_maxOpponentsTank", opponentCount);
    }

    /// <summary>
    /// Moves the tank delay by 1.0 and clamps it to minSpawnDelay..maxSpawnDelay, e.g. 10 up gives
    /// 11, which goes back to 10. The saved value is rounded, so a fractional delay loads back
    /// changed.
    /// </summary>
    public void SetDelayValue(bool increase)
    {
        if (increase == true)
        {
            spawnDelay += 1;

            if (spawnDelay >= maxSpawnDelay)
            {
                spawnDelay = maxSpawnDelay;
            }
        }
        else
        {
            spawnDelay -= 1;
            if (spawnDelay <= minSpawnDelay)
            {
                spawnDelay = minSpawnDelay;
            }


        }

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayTank", Mathf.RoundToInt(spawnDelay));
    }

    /// <summary>
    /// Survival delay, with the same step, clamp and rounded save as the tank delay.
    /// </summary>
    public void SetDelayValueSurvival(bool increase)
    {
        if (increase == true)
        {
            spawnDelaySurvival += 1;

            if (spawnDelaySurvival >= maxSpawnDelaySurvival)
            {
                spawnDelaySurvival = maxSpawnDelaySurvival;
            }
        }
        else
        {
            spawnDelaySurvival -= 1;
            if (spawnDelaySurvival <= minSpawnDelaySurvival)
            {
                spawnDelaySurvival = minSpawnDelaySurvival;
            }


        }

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelaySurvival", Mathf.RoundToInt(spawnDelaySurvival));
    }



    /// <summary>
    /// Car delay, with the same step, clamp and rounded save, using the car bounds and key.
    /// </summary>
    public void SetDelayValueCar(bool increase)
    {
        if (increase == true)
        {
            spawnDelayCar += 1;

            if (spawnDelayCar >= maxSpawnDelayCar)
            {
                spawnDelayCar = maxSpawnDelayCar;
            }
        }
        else
        {
            spawnDelayCar -= 1;
            if (spawnDelayCar <= minSpawnDelayCar)
            {
                spawnDelayCar = minSpawnDelayCar;
            }


        }

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_spawnDelayCar", Mathf.RoundToInt(spawnDelayCar));
    }
}
