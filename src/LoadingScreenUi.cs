/*
 * Shows the selected campaign's name while a one-second countdown runs, then loads the Galaxy
 * scene in place of the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenUi : MonoBehaviour
{
    public GameObject UiScreen;
    public GameObject LoadingText;
    private float remainingLoadingTime = 1f;

    // Start is called before the first frame update
    void Start()
    {
        LoadingText.GetComponent<Text>().text = string.Format("Lightspeed travel to <color=\"#CE6730FF\">{0}</color>", DataContainer.GetInstance().SelectedCampaign.Name);
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down by frame time; once the time is below zero, LoadScene is called.
        remainingLoadingTime -= Time.deltaTime;
        if (remainingLoadingTime < 0)
        {
            this.LoadScene();
        }
    }

    public void LoadScene()
    {
        SceneManager.LoadScene("Galaxy", LoadSceneMode.Single);
    }
}
