/*
 * Serializable campaign holding a name, an id and lists of players and planets; the parameterless
 * constructor gives a new GUID id and empty lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Campaign
{
    public Campaign()
    {
        this.Id = Guid.NewGuid().ToString();
        this.ListPlayers = new List<Player>();
        this.ListPlanets = new List<Planet>();
    }

    /// <summary>
    /// This constructor uses the given lists as they are and sets no Id.
    /// </summary>
    public Campaign(List<Player> listPlayers, List<Planet> listPlanets)
    {
        this.ListPlayers = listPlayers;
        this.ListPlanets = listPlanets;
    }

    public string Id { get; private set; }
    public string Name { get; set; }
    public List<Player> ListPlayers { get; private set; }
    public List<Planet> ListPlanets { get; private set; }
}
