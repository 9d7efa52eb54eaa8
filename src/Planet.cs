/*
 * Serializable planet record with a new GUID id, name, owner player id, notes, coordinates and
 * prefab name.
 */
using System;

[Serializable]
public class Planet
{
    public Planet()
    {
        this.Id = Guid.NewGuid().ToString();
    }

    public string Id;
    public string Name = "";
    public string PlayerId;
    public string Notes = "";
    public float x;
    public float y;
    public float z;
    public string PrefabName = "";
}
