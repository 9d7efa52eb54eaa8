using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Assets.Scripts.Models;
using System;
/// <summary>
/// Classe de conteneur de données
/// Elle a pour objet d'être persistante tout au long de la partie, elle permet de transmettre des information entre les classes
/// et contient les méthodes liées aux données
/// </summary>
public class DataContainer
{
    private static DataContainer instance = null;
    
    private const string campaignsSaveName = "/campaigns.tzeentch";

    private DataContainer()
    {
        // Both loads run once, on the first call to GetInstance.
        LoadCampaigns();
        LoadPlanetsName();
    }

    public static DataContainer GetInstance()
    {
        if (instance == null)
        {
            instance = new DataContainer();
        }
        return instance;
    }

    /// <summary>
    /// Représente un Planet séléctionné (Quand on selectionne une planet, on souhaite la transmettre d'une scène a l'autre
    /// </summary>
    public Planet SelectedPlanet;

    /// <summary>
    /// Représente la sauvegarde de la liste des campagnes
    /// </summary>
    public CampaignsSave CampaignsSave { get; set; }

    /// <summary>
    /// Représente la liste des joueurs participants à la campagne
    /// </summary>
    public List<Player> ListPlayers {
        get
        {
            // Reading this throws when no campaign is selected. The same is true of ListPlanets.
            return SelectedCampaign.ListPlayers;
        }
    }

    /// <summary>
    /// Représente la liste des noms de planètes
    /// </summary>
    public List<string> ListPlanetsName { get; private set; }

    /// <summary>
    /// Représente la liste des planètes de la campagne séléctionnée
    /// </summary>
    public List<Planet> ListPlanets
    {
        get
        {
            return SelectedCampaign.ListPlanets;
        }
    }

    /// <summary>
    /// Représente la campagne actuellement séléctionnée
    /// </summary>
    public Campaign SelectedCampaign { get; set; }


    /// <summary>
    /// AddPlayer permet d'ajouter un joueur et de sauvegarde la partie
    /// </summary>
    /// <param name="name"></param>
    /// <param name="armyName"></param>
    /// <param name="logo"></param>
    public void AddPlayer(string name, string armyName, int logo)
    {
        Player p = new Player
        {
            Name = name,
            ArmyName = armyName,
        };

        ListPlayers.Add(p);
        SaveCampaign();
    }

    /// <summary>
    /// GenerateNewPlanet permet de générer une planete avec un nom et un prefab aléatoires
    /// </summary>
    /// <returns></returns>
    public Planet GenerateNewPlanet()
    {
        string[] prefabLetters = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M" };
        // Random.Range with ints excludes its maximum, so the index stays in range. The 13 letters
        // give "PlanetA" to "PlanetM". The names list must not be empty.
        return new Planet
        {
            Name = ListPlanetsName[UnityEngine.Random.Range(0, ListPlanetsName.Count)],
            PrefabName = "Planet" + prefabLetters[UnityEngine.Random.Range(0, prefabLetters.Length)]
        };

    }

    /// <summary>
    /// AddPlanet permet de générer une planete, de la rajouter a la liste et de sauvegarder la campagne
    /// </summary>
    /// <returns></returns>
    public Planet AddPlanet()
    {
        var p = GenerateNewPlanet();
        
        ListPlanets.Add(p);
        SaveCampaign();
        return p;

    }

    /// <summary>
    /// ChangePlanetOwner permet de changer l'owner de la planet séléctionnée par le joueur en paramètre, puis sauvegarde la partie
    /// </summary>
    /// <param name="player"></param>
    public void ChangePlanetOwner(Player player)
    {
        // With no planet selected, nothing changes, but the campaign is still saved.
        if (SelectedPlanet != null)
        {
            //changement
            SelectedPlanet.PlayerId = player.Id;
        }
        SaveCampaign();
    }

    /// <summary>
    /// LoadPlanetsName permet de charger depuis un json la liste des noms de planetes, dans le but d'en fournir un a chaque planete
    /// </summary>
    void LoadPlanetsName()
    {
        string jsonInput = LoadResourceTextfile("planets");
        ListPlanetsName = JsonUtility.FromJson<PlanetNames>(jsonInput).names;
    }

    public Player GetPlayerById(string playerId)
    {
        return ListPlayers.Find(p => p.Id == playerId);
    }

    public static string LoadResourceTextfile(string path)
    {
 
      string filePath = "Data/" + path;
 
      TextAsset targetFile = Resources.Load<TextAsset>(filePath);
  
      // Throws if no text asset exists under Resources/Data.
      return targetFile.text;
    }

    /// <summary>
    /// Returns null when no file exists for the id. With setSelected false, the current selection
    /// is left unchanged.
    /// </summary>
    public Campaign LoadCampaign(string campaignId,bool setSelected = true)
    {
        // load file from persistent data
        if (File.Exists(Application.persistentDataPath + GetGameSaveName(campaignId)))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + GetGameSaveName(campaignId), FileMode.Open);
            Campaign save = (Campaign)bf.Deserialize(file);
            file.Close();
            if (setSelected)
            {
                SelectedCampaign = save;
            }
            return save;
        }
        return null;

    }

    /// <summary>
    /// With no argument, the selected campaign is written. File.Create overwrites any earlier save
    /// for that id.
    /// </summary>
    public void SaveCampaign(Campaign campaign = null)
    {
        if (campaign == null)
        {
            campaign = SelectedCampaign;
        }

        string fullPath = Application.persistentDataPath + GetGameSaveName(campaign.Id);


        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(fullPath);
        bf.Serialize(file, campaign);
        file.Close();
    }

    public void AddCampaignToSave(Campaign campaign)
    {
        // LoadCampaigns leaves CampaignsSave null when no index file exists, so it is created on
        // the first add. Duplicate ids are not checked.
        if (CampaignsSave == null)
        {
            CampaignsSave = new CampaignsSave();
        }
        CampaignsSave.ListCampaigns.Add(campaign.Id);
        SaveCampaigns();
    }

    public void SetSelectedCampaign(Campaign campaign)
    {
        SelectedCampaign = campaign;
        // CampaignsSave must already exist here, or this throws.
        CampaignsSave.LastCampaignId = campaign.Id;
        SaveCampaigns();
    }

    public void LoadCampaigns()
    {
        // load file from persistent data
        if (File.Exists(Application.persistentDataPath + campaignsSaveName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + campaignsSaveName, FileMode.Open);
            CampaignsSave = (CampaignsSave)bf.Deserialize(file);
            file.Close();
        }
    }
    private void SaveCampaigns()
    {
        string fullPath = Application.persistentDataPath + campaignsSaveName;

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(fullPath);
        bf.Serialize(file, CampaignsSave);
        file.Close();
    }

    public void DeleteCampaign(string campaignId)
    {
        // Only the first matching id is removed.
        CampaignsSave.ListCampaigns.Remove(campaignId);

        // if deleted campaign is last campaign, put last compaign in list as last campaign
        if (campaignId == CampaignsSave.LastCampaignId)
        {
            // The last id still in the list becomes the last campaign. For example, with [a, b,
            // c], deleting c makes b the last one. An empty list clears it.
            if (CampaignsSave.ListCampaigns.Count > 0)
            {
                CampaignsSave.LastCampaignId = CampaignsSave.ListCampaigns[CampaignsSave.ListCampaigns.Count - 1];
            }
            else
            {
                CampaignsSave.LastCampaignId = null;
            }
        }

        // The index is written before the campaign file is removed. File.Delete does nothing when
        // the file is already gone.
        SaveCampaigns();
        File.Delete(Application.persistentDataPath + GetGameSaveName(campaignId));
    }

    private string GetGameSaveName(string campaignId)
    {
        // For example, the id "x" gives "/x.tzeentch", which is appended to persistentDataPath.
        return "/" + campaignId + ".tzeentch";
    }

    /// <summary>
    /// Restreint les types acceptés lors de la lecture des fichiers de sauvegarde
    /// </summary>
    private sealed class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The type name is combined with its assembly so a type is looked up only in the
            // assembly recorded in the file. Any type that cannot be resolved or is not allowed
            // stops deserialization with an exception.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type non autorisé dans la sauvegarde : " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, including nested arrays.
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            // Every generic argument is checked before the generic definition, so List<SomeType>
            // passes only if SomeType passes too.
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
                // Nullable<T> is accepted once its argument has passed the checks above.
                if (type == typeof(Nullable<>))
                {
                    return true;
                }
            }
            if (type.Assembly == typeof(DataContainer).Assembly || type.Assembly == typeof(Campaign).Assembly)
            {
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
            {
                return true;
            }
            // Only generic collections from the core library pass here, and only after their
            // element types have already been checked.
            return type.Namespace == "System.Collections.Generic" && type.Assembly == typeof(List<>).Assembly;
        }
    }
}
