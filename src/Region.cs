/*
 * Serializable record pairing a numeric id with a name.
 */
using System;

[Serializable]
public class Region
{
    public int id;
    public string name;
}
