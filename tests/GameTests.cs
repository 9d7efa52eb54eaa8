using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the console's commands on the game's own scenes, each test on a save folder of its own.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh folder.
    /// </summary>
    private readonly string saves = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        this.Restart();
    }

    /// <summary>
    /// Read anew on each use, so after Restart it gives the new instance.
    /// </summary>
    private static DataContainer Data => DataContainer.GetInstance();

    /// <summary>
    /// Active Planet-tagged objects in hierarchy order, which is the order the scene holds them in.
    /// </summary>
    private static Planet[] PlanetsShown => GameObject.FindGameObjectsWithTag("Planet").Select(p => p.GetComponent<PlanetBehavior>().Planet).ToArray();

    /// <summary>A new start on the same save folder, as after quitting the game.</summary>
    private void Restart()
    {
        // Clearing the static field makes the next GetInstance build a new container, which reads
        // its data back from the save folder, as at a real start.
        typeof(DataContainer).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Start loads MainMenu again; the frame it runs clears the old scene's roots before
        // building the menu.
        Game.Start(this.saves);
    }

    private static string Play(params string[] commands)
    {
        // Run carries out each command before its frame, so the trailing show prints the screen as
        // the previous command's frame left it; a Play with no commands just shows and runs one
        // frame.
        return string.Concat(commands.Append("show").Select(Game.Run));
    }

    /// <summary>Creates a campaign from the main menu and travels to its galaxy.</summary>
    private static string NewCampaign(string name, string count = "4")
    {
        // Waiting 1.1 seconds gets past the Loading scene:
        // LoadingShowsTheCampaignThenOpensTheGalaxy finds Loading still shown at 0.8 seconds and
        // Galaxy 0.3 seconds later.
        return Play("click NewCampaign", "type CampaignNameField " + name, "type PlanetsCountField " + count, "click Validate", "wait 1.1");
    }

    private static void AssertOnPlanet(int index)
    {
        // Indexing the scene's planets like ListPlanets holds only while the scene keeps the
        // campaign's order; PlanetsListOpensTheClickedPlanet breaks that order on purpose.
        var planet = GameObject.FindGameObjectsWithTag("Planet")[index];
        Assert.Contains("text PlanetNameLabel: " + Data.ListPlanets[index].Name + "\n", Play());
        Assert.Same(Data.ListPlanets[index], planet.GetComponent<PlanetBehavior>().Planet);
        // The camera is expected 10 units back in z from the targeted planet.
        AssertNear(planet.transform.position + new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // The sum of the absolute differences must be under 1: (0, 0, -10) against (0.4, 0.3,
        // -10.2) gives 0.9 and passes.
        Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 1,
            expected + " is not near " + actual);
    }

    [Fact]
    public void MainMenuShowsTheLastCampaignOnTheResumeButton()
    {
        // Before any campaign exists the resume button is not active, so Show prints nothing named
        // ResumeButton.
        Assert.DoesNotContain("ResumeButton", Play());
        NewCampaign("Crusade");
        this.Restart();
        Assert.Contains("text ResumeButton: Crusade\n", Play());
    }

    [Fact]
    public void ResumeIsHiddenWhenTheIndexHasNoLastCampaign()
    {
        NewCampaign("Crusade");
        this.Restart();
        // The only campaign is the one row, so its DeleteButton removes it; the index file stays,
        // which is why CampaignsSave is still found after the restart.
        Play("click LoadSaves", "click DeleteButton");
        this.Restart();
        Assert.NotNull(Data.CampaignsSave);
        Assert.DoesNotContain("ResumeButton", Play());
    }

    [Fact]
    public void NewCampaignIsSavedIndexedSelectedAndOpened()
    {
        var screen = NewCampaign("Crusade", "2");
        Assert.StartsWith("scene Galaxy\n", screen);
        // Asking for 2 planets still gives 4 in the scene.
        Assert.Equal(4, PlanetsShown.Length);
        var id = Assert.Single(Data.CampaignsSave.ListCampaigns);
        Assert.Equal(id, Data.CampaignsSave.LastCampaignId);
        var saved = Data.LoadCampaign(id, false);
        Assert.Equal("Crusade", saved.Name);
        Assert.All(saved.ListPlanets, p => Assert.Contains(p.Name, Data.ListPlanetsName));
        // Each planet's prefab name is Planet followed by one letter from A to M.
        Assert.All(saved.ListPlanets, p => Assert.Matches("^Planet[A-M]$", p.PrefabName));
    }

    [Fact]
    public void PlanetCountIsKeptAtSixteenAndAnEmptyNameCreatesNothing()
    {
        // With no campaign name the Validate button stays on screen and no index file is made, so
        // CampaignsSave stays null.
        Play("click NewCampaign", "type PlanetsCountField 30", "click Validate");
        Assert.Contains("button Validate", Play());
        Assert.Null(Data.CampaignsSave);
        Assert.Contains("button About", Play("click Back"));
        // A count of 30 is brought down to 16 planets.
        NewCampaign("Crusade", "30");
        Assert.Equal(16, PlanetsShown.Length);
    }

    [Fact]
    public void LoadingShowsTheCampaignThenOpensTheGalaxy()
    {
        Play("click NewCampaign", "type CampaignNameField Crusade", "type PlanetsCountField 4");
        var screen = Play("click Validate", "wait 0.8");
        // At 0.8 seconds the Loading scene shows the campaign name inside a color tag.
        Assert.Contains("scene Loading\ntext LoadingText: Lightspeed travel to <color=\"#CE6730FF\">Crusade</color>\n", screen);
        Assert.StartsWith("scene Galaxy", Play("wait 0.3"));
    }

    [Fact]
    public void ContinueOpensTheLastCampaign()
    {
        NewCampaign("Crusade");
        this.Restart();
        Assert.StartsWith("scene Galaxy", Play("click ResumeButton", "wait 1.1"));
        Assert.Equal("Crusade", Data.SelectedCampaign.Name);
    }

    [Fact]
    public void LoadSavesListsNewestFirstAndOpensTheClickedOne()
    {
        // With no campaign saved, the list has no GameSaveItem rows.
        Assert.DoesNotContain("GameSaveItem", Play("click LoadSaves"));
        Play("click Back");
        NewCampaign("First");
        Play("click Menu", "click MainMenu");
        NewCampaign("Second");
        Play("click Menu", "click MainMenu");
        var screen = Play("click LoadSaves");
        Assert.Contains("text SaveName: Second\ntext SaveDescription: 4 planets - 0 players\n", screen);
        // The newest save is printed before the older one.
        Assert.True(screen.IndexOf("Second") < screen.IndexOf("First"));
        // "First" is the row's SaveName text, so the click reaches the row's button through that
        // text.
        Assert.StartsWith("scene Galaxy", Play("click First", "wait 1.1"));
        Assert.Equal("First", Data.SelectedCampaign.Name);
        Assert.Equal(Data.SelectedCampaign.Id, Data.CampaignsSave.LastCampaignId);
    }

    [Fact]
    public void DeletingTheLastCampaignMovesItToTheLastLeftThenToNone()
    {
        // Select runs lazily; ToArray makes the three campaigns in order, each ending back at the
        // main menu.
        var ids = new[] { "First", "Second", "Third" }.Select(name =>
        {
            NewCampaign(name);
            Play("click Menu", "click MainMenu");
            return Data.SelectedCampaign.Id;
        }).ToArray();

        // The first DeleteButton is on the newest row, Third, so its save file goes and the last
        // campaign moves to Second.
        var screen = Play("click LoadSaves", "click DeleteButton");
        Assert.DoesNotContain("Third", screen);
        Assert.Contains("text SaveName: Second", screen);
        Assert.False(File.Exists(Path.Combine(this.saves, ids[2] + ".tzeentch")));
        Assert.Equal(ids[1], Data.CampaignsSave.LastCampaignId);

        // Two more deletes empty the list, and the last campaign becomes null.
        Assert.DoesNotContain("GameSaveItem", Play("click DeleteButton", "click DeleteButton"));
        Assert.Empty(Data.CampaignsSave.ListCampaigns);
        Assert.Null(Data.CampaignsSave.LastCampaignId);
    }

    [Fact]
    public void AboutOpensAndGoesBack()
    {
        Assert.DoesNotContain("button NewCampaign", Play("click About"));
        Assert.Contains("button NewCampaign", Play("click Back"));
    }

    [Fact]
    public void GalaxyShowsEveryPlanetAndTargetsTheFirst()
    {
        var screen = NewCampaign("Crusade");
        Assert.Equal(Data.ListPlanets.ToArray(), PlanetsShown);
        Assert.Contains("text PlanetOwnerLabel: Tap to claim\n", screen);
        AssertOnPlanet(0);
        // The planet's position must change over one second of frames.
        var before = GameObject.FindGameObjectsWithTag("Planet")[0].transform.position;
        Play("wait 1");
        Assert.NotEqual(before, GameObject.FindGameObjectsWithTag("Planet")[0].transform.position);
    }

    [Fact]
    public void GalaxyOpenedWithoutSelectionLoadsTheLastCampaignAtItsStoredSpots()
    {
        NewCampaign("Crusade");
        // The stored spot is changed and saved, so the Galaxy scene must place the planet from the
        // save at (20, 3, 0).
        Data.ListPlanets[0].x = 20;
        Data.ListPlanets[0].y = 3;
        Data.SaveCampaign();
        this.Restart();
        SceneManager.LoadScene("Galaxy", LoadSceneMode.Single);
        // This show still prints the old main menu; its frame builds Galaxy and runs Start on its
        // scripts with no campaign selected after the restart, which is what the lines below
        // check.
        Play();
        Assert.Equal("Crusade", Data.SelectedCampaign.Name);
        var position = GameObject.FindGameObjectsWithTag("Planet")[0].transform.position;
        AssertNear(new Vector3(20, 3, 0), position);
        AssertOnPlanet(0);
    }

    [Fact]
    public void PreviousAndNextWrapAroundBothEnds()
    {
        NewCampaign("Crusade");
        // Previous from the first of 4 planets wraps to index 3, and Next wraps from there back to
        // 0.
        Play("click Previous");
        AssertOnPlanet(3);
        Play("click Next");
        AssertOnPlanet(0);
        Play("click Next");
        AssertOnPlanet(1);
    }

    [Fact]
    public void KeyPAddsASavedPlanet()
    {
        NewCampaign("Crusade");
        // Key P must add the planet both to the scene and to the saved campaign.
        Play("key P");
        Assert.Equal(5, PlanetsShown.Length);
        Assert.Equal(5, Data.LoadCampaign(Data.SelectedCampaign.Id, false).ListPlanets.Count);
    }

    [Fact]
    public void PlanetDetailsOpenWithTheCameraShiftedAndCloseBack()
    {
        NewCampaign("Crusade");
        var camera = Camera.main.transform.position;
        var screen = Play("click Details");
        Assert.Contains("text PlanetName: " + Data.ListPlanets[0].Name + "\ntext PlanetOwnerName: Nobody controls this world yet\n"
            + "text PlanetOwnerArmy: Tap to claim it!\n", screen);
        // Opening details shifts the camera 2.5 units in x, checked to 3 decimals.
        Assert.Equal(camera.x + 2.5f, Camera.main.transform.position.x, 3);
        Assert.Contains("button Previous", Play("click Close"));
        Assert.Null(Data.SelectedPlanet);
        AssertNear(camera, Camera.main.transform.position);
    }

    [Fact]
    public void EditSavesTheNameAndNotesButNotAnEmptyName()
    {
        NewCampaign("Crusade");
        Play("click Details", "click Edit", "type PlanetNameField New Eden", "type PlanetNotesField Hive world");
        Assert.Contains("text PlanetName: New Eden\n", Play("click Validate"));
        var saved = Data.LoadCampaign(Data.SelectedCampaign.Id, false).ListPlanets[0];
        Assert.Equal(("New Eden", "Hive world"), (saved.Name, saved.Notes));

        // Typing the name field with no text empties it; Validate then keeps the old name, New
        // Eden.
        Assert.Contains("text PlanetName: New Eden\n", Play("click Edit", "type PlanetNameField", "click Validate"));
        // Back from the edit page returns to the details page, where Claim shows.
        Assert.Contains("button Claim", Play("click Edit", "click Back"));
    }

    [Fact]
    public void ClaimingAPlanetForANewPlayerShowsItsOwner()
    {
        NewCampaign("Crusade");
        Play("click Details", "click Claim", "click AddPlayerButton", "type PlayerNameField Varro", "type PlayerArmyNameField Iron Wolves");
        // After Validate the player list shows the new player's row before the add button.
        Assert.Contains("text PlayerName: Varro\ntext PlayerArmyName: Iron Wolves\nbutton AddPlayerButton", Play("click Validate"));
        // Clicking the player's name text claims the planet for that player.
        Assert.Contains("text PlanetOwnerName: Conquered by Varro\ntext PlanetOwnerArmy: Iron Wolves\n", Play("click Varro"));
        // The planets list prints the owner inside a color tag.
        Assert.Contains("Conquered by <color=\"#CE6730FF\">Varro</color>", Play("click Close", "click Menu", "click Planets"));
        var saved = Data.LoadCampaign(Data.SelectedCampaign.Id, false);
        Assert.Equal(saved.ListPlayers[0].Id, saved.ListPlanets[0].PlayerId);
    }

    [Fact]
    public void PlayerCreatorResetsItsDefaultsAndAddsNobodyWithThem()
    {
        NewCampaign("Crusade");
        Play("click Details", "click Claim", "click AddPlayerButton", "type PlayerNameField Varro", "click Back");
        var screen = Play("click AddPlayerButton", "click Validate");
        // After Back the creator's fields return to their default texts, and Validate with those
        // defaults adds no player.
        Assert.Contains("field PlayerNameField: General name\nfield PlayerArmyNameField: Army name\n", screen);
        Assert.Empty(Data.ListPlayers);
    }

    [Fact]
    public void PauseMenuGoesBackOrToTheMainMenu()
    {
        NewCampaign("Crusade");
        Assert.Contains("button Planets", Play("click Menu"));
        Assert.Contains("button Previous", Play("click Back"));
        Assert.StartsWith("scene MainMenu", Play("click Menu", "click MainMenu"));
    }

    [Fact]
    public void PlanetsListOpensTheClickedPlanet()
    {
        NewCampaign("Crusade");
        var screen = Play("click Menu", "click Planets");
        // Splitting on the line and subtracting one counts its occurrences: 4 planets give 5
        // pieces, so 4.
        Assert.Equal(4, screen.Split("text Description: No one controls this planet\n").Length - 1);
        Assert.Contains("button MainMenu", Play("click Back"));
        // The third row stands for the planet at index 2.
        Play("click Planets", "click PlanetItem 3");
        AssertOnPlanet(2);

        // The scene may hold the planets in another order than the campaign.
        GameObject.FindGameObjectsWithTag("Planet")[3].transform.SetAsFirstSibling();
        // Key P adds a fifth planet, and the third row is still ListPlanets[2], so the planet is
        // found by reference, since its scene index no longer matches.
        Play("key P", "click Menu", "click Planets", "click PlanetItem 3");
        var picked = GameObject.FindGameObjectsWithTag("Planet").Single(p => p.GetComponent<PlanetBehavior>().Planet == Data.ListPlanets[2]);
        AssertNear(picked.transform.position + new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void MenuCameraSlidesAndComesBack()
    {
        // Show prints the camera to two decimals, so each check is exact to 0.01.
        Assert.Contains("camera (-1.00, 0.00, 0.00)", Play("wait 0.1"));
        Assert.Contains("camera (-0.50, 0.00, 0.00)", Play("click About"));
        Assert.Contains("camera (9.00, 0.00, 0.00)", Play("wait 1"));
        Assert.Equal(9, Camera.main.GetComponent<CameraDirector>().Pivot.transform.position.x);
        Assert.Contains("camera (0.00, 0.00, 0.00)", Play("click Back"));
        // Leaving for About and coming straight back still ends with the camera at the origin.
        Assert.Contains("camera (0.00, 0.00, 0.00)", Play("click About", "click Back", "wait 1"));
    }

    [Fact]
    public void SavesAreFilesThatRefuseForeignTypes()
    {
        NewCampaign("Crusade");
        // Saves use the .tzeentch extension: one index file, campaigns, and one file per campaign
        // id.
        Assert.True(File.Exists(Path.Combine(this.saves, "campaigns.tzeentch")));
        Assert.True(File.Exists(Path.Combine(this.saves, Data.SelectedCampaign.Id + ".tzeentch")));
        using (var file = File.Create(Path.Combine(this.saves, "foreign.tzeentch")))
        {
            new BinaryFormatter().Serialize(file, new ArrayList { "x" });
        }
        // A save file holding a type other than the campaign's own must fail to load with a
        // SerializationException.
        Assert.Throws<SerializationException>(() => Data.LoadCampaign("foreign"));
    }
}
