/*
 * Serializable holder for a list of name strings.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlanetNames
{
    public List<string> names;
}
