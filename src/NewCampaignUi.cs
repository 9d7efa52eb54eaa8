/*
 * Builds a new campaign from the form. The name and planet count are read and the count is
 * clamped. Planets are then generated one by one, and the campaign is saved, added to the save
 * list and opened.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewCampaignUi : UiScreen
{
    private const int maxPlanetsCount = 16;

    public GameObject CampaignNameField;
    public GameObject PlanetsCountField;

    public override void OnNavigateTo()
    {
    }

    public void OnValidateClick()
    {
        var campaignName = CampaignNameField.GetComponent<InputField>().text;
        // Text that is not a number gives 0, which the clamp below raises to 4.
        int.TryParse(PlanetsCountField.GetComponent<InputField>().text, out var planetCount);

        // The count is held between 4 and 16, e.g. 20 becomes 16 and 2 becomes 4.
        if (planetCount > maxPlanetsCount)
        {
            planetCount = maxPlanetsCount;
        }

        planetCount = Math.Max(4, planetCount);

        // An empty name cancels without creating anything.
        if (string.IsNullOrEmpty(campaignName))
        {
            return;
        }

        var newCampaign = new Campaign();
        newCampaign.Name = campaignName;
        for (int i = 0; i < planetCount; i++)
        {
            var newPlanet = DataContainer.GetInstance().GenerateNewPlanet();
            newCampaign.ListPlanets.Add(newPlanet);
        }

        DataContainer.GetInstance().SaveCampaign(newCampaign);
        DataContainer.GetInstance().AddCampaignToSave(newCampaign);

        this.screenManager.OpenCampaign(newCampaign);
    }

    public void OnBackClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.MainMenu);
    }
}
