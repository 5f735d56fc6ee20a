/*
 * Serializable wrapper holding an array of Pinstitution entries in one field.
 */
using System;

[Serializable]
public class ListInstitutions
{
    public Pinstitution[] institutions;
}
