/*
 * Lists saved campaigns as clickable rows each time the screen is shown. UpdateUI rebuilds the
 * rows from DataContainer's save list. A row's delete button removes that campaign and rebuilds
 * the list, and a click on the row itself opens the campaign through the screen manager.
 */
using Assets.Scripts.Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadSavesUi : UiScreen
{
    public GameObject Content;
    public GameObject ScrollContainer;

    /// <summary>
    /// Rows created by the last rebuild, kept so the next rebuild can destroy them before adding
    /// new ones.
    /// </summary>
    private List<GameObject> listGameSaves = new List<GameObject>();

    public override void OnNavigateTo()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Old rows go first, or each visit or delete would add a second copy of every row.
        for (int i = 0; i < this.listGameSaves.Count; i++)
        {
            Destroy(this.listGameSaves[i]);
        }
        this.listGameSaves.Clear();

        // With no save data the list stays empty.
        if (DataContainer.GetInstance().CampaignsSave == null)
            return;

        var layout = this.ScrollContainer.GetComponent<LayoutGroup>();

        // The ids are copied before reversing so the save data's own list keeps its order; the
        // rows appear in the reverse of that order.
        List<string> listCampaignIDs = new List<string>();
        listCampaignIDs.AddRange(DataContainer.GetInstance().CampaignsSave.ListCampaigns);
        listCampaignIDs.Reverse();

        foreach (string campaignId in listCampaignIDs)
        {
            var campaign = DataContainer.GetInstance().LoadCampaign(campaignId, false);
            var prefab = Instantiate((GameObject) Resources.Load("Prefabs/GameSaveItem"));
            var title = prefab.transform.Find("Panel/Title/SaveName");
            title.GetComponent<Text>().text = campaign.Name;

            string campaignDescription = this.GetCampaignDescription(campaign);
            Transform description = prefab.transform.Find("Panel/SaveDescription");
            description.GetComponent<Text>().text = campaignDescription;

            prefab.transform.SetParent(layout.transform);
            prefab.transform.localScale = new Vector3(1, 1, 1);

            Button deleteButton = prefab.transform.Find("Panel/DeleteButton").GetComponent<Button>();
            // The foreach variable is a fresh copy each pass, so each button deletes its own
            // campaign.
            deleteButton.onClick.AddListener(() =>
            {
                this.OnDeleteClick(campaignId);
            });

            Button button = prefab.GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                this.OnLoadClick(campaign);
            });

            this.listGameSaves.Add(prefab);
        }

        this.ScrollContainer.transform.SetAsFirstSibling();

        // Each row takes 190 units of height, e.g. three saves give a content height of 570.
        float newSize = listCampaignIDs.Count * 190;
        this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.Content.GetComponent<RectTransform>().sizeDelta.x, newSize);
    }

    private string GetCampaignDescription(Campaign campaign)
    {
        // The player count is only added when a player list exists, e.g. "6 planets - 2 players".
        string description = string.Format("{0} planets", campaign.ListPlanets.Count);

        if (campaign.ListPlayers != null)
        {
            description += string.Format(" - {0} players", campaign.ListPlayers.Count);
        }

        
        return description;
    }

    private void OnDeleteClick(string campaignId)
    {
        Debug.Log($"Deleting {campaignId}");

        DataContainer.GetInstance().DeleteCampaign(campaignId);
        this.UpdateUI();
    }

    private void OnLoadClick(Campaign campaign)
    {
        this.screenManager.OpenCampaign(campaign);
    }

    public void OnBackClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.MainMenu);
    }
}
