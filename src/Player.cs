/*
 * Serializable player record: new GUID id, name, army name, logo number, and win and loss counts.
 */
using System;

[Serializable]
public class Player
{
    public Player()
    {
        Id = Guid.NewGuid().ToString();
    }

    public string Id;
    public string Name;
    public string ArmyName;
    public int Logo;
    public int Wins;
    public int Loses;
}
