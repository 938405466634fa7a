/*
 * Holds the chosen difficulty and the per-difficulty health and damage-multiplier tables in static
 * fields, which keep their values across scene loads. The first instance to run Start copies its
 * serialized arrays into the statics. In the main menu, Start also sets the dropdown and
 * description text to the current choice, and setDifficulty stores a new choice by index.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DifficutlyManagement : MonoBehaviour
{
    [Tooltip("Name of object that has TMP_Dropdown component attached")]
    public string difficultyDropDownName = "DifficultyDropper";
    [Tooltip("Name of object that has TMP_Text component attached")]
    public string descriptionTextName = "Description";
    //The main menu scene (the first scene) holds the source of the arrays
    public bool inMainMenu;
    [Header("ONLY EDIT THESE ARRAYS IN THE MAIN MENU SCENE")]
    [SerializeField]
    private int[] difficultyHealths = { 1, 60, 120, 240 };
    [SerializeField]
    private int[] difficultyDamageMultiplyers = { 18, 18, 19, 20 };
    private string[] descriptions = { "One hit and its game over", "The intended experience", "Extra player health and damage", "Massive player health and damage" };
    static private bool firstTime = true;
    static public int[] staticHealths;
    static public int[] staticDamageMultiplyers;
    private TMP_Dropdown difficultyDropdown;
    private TMP_Text descriptionText;

    /// <summary>
    /// Enum order matches the arrays by index: Nightmare, 0, pairs with health 1, and SuperEasy, 3,
    /// with health 240.
    /// </summary>
    public enum difficulties
    {
        Nightmare,
        Classic,
        Easy,
        SuperEasy
    }

    public static difficulties currentDifficulty = difficulties.Classic;

    private void Start()
    {
        if (firstTime)
        {
            // The statics refer to the same array objects. Later instances never replace them, so
            // only the values of the first instance to start count.
            staticHealths = difficultyHealths;
            staticDamageMultiplyers = difficultyDamageMultiplyers;
            firstTime = false;
        }

        if (inMainMenu)
        {
            difficultyDropdown = GameObject.Find(difficultyDropDownName).GetComponent<TMP_Dropdown>();
            if(difficultyDropdown == null)
            {
                Debug.LogError("Could not find object with name \"" + difficultyDropDownName + "\" with TMP_Dropdown component attached");
            }

            descriptionText = GameObject.Find(descriptionTextName).GetComponent<TMP_Text>();
            if(descriptionText == null)
            {
                Debug.LogError("Could not find object with name \"" + descriptionTextName + "\" with TMP_Text component attached");
            }

            difficultyDropdown.value = (int)currentDifficulty;
            descriptionText.text = descriptions[(int)currentDifficulty];
        }
    }

    public void setDifficulty(int difficultyIndex)
    {
        currentDifficulty = (difficulties)difficultyIndex;
        // Indexes descriptions directly, so difficultyIndex must be 0 to 3, and descriptionText is
        // only looked up when inMainMenu is set.
        descriptionText.text = descriptions[difficultyIndex];
    }
}
