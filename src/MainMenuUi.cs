/*
 * Main menu that sets up a resume entry from the last campaign in the save data and sends the
 * other buttons to their screens. Start hides the resume entry's parent when there is no save or
 * no last campaign id; otherwise it labels the entry with that campaign's name. OnContinueClick
 * then loads that campaign and switches to the Loading scene.
 */
using Assets.Scripts.Models;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuUi : UiScreen
{
    public GameObject ResumeButton;

    /// <summary>
    /// Hides the base Start, so base.Start has to be called first by hand.
    /// </summary>
    public new void Start()
    {
        base.Start();

        var campaignSave = DataContainer.GetInstance().CampaignsSave;
        if (campaignSave == null)
        {
            this.ResumeButton.transform.parent.gameObject.SetActive(false);
            return;
        }

        string campaignId = campaignSave.LastCampaignId;
        if (campaignId != null)
        {
            var campaign = DataContainer.GetInstance().LoadCampaign(campaignId, false);
            this.ResumeButton.GetComponent<Text>().text = campaign.Name;

            Debug.Log("Campaign id found!");
        }
        else
        {
            this.ResumeButton.transform.parent.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnContinueClick()
    {
        var campaignId = DataContainer.GetInstance().CampaignsSave.LastCampaignId;
        // Passes true here, where Start passes false, before the Loading scene is opened.
        DataContainer.GetInstance().LoadCampaign(campaignId, true);

        SceneManager.LoadScene("Loading", LoadSceneMode.Single);
    }

    public void OnNewCampaignClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.NewCampaign);
    }

    public void OnLoadSavesClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.LoadSaves);
    }

    public void OnAboutClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.About);
    }

    public override void OnNavigateTo()
    {
    }
}
