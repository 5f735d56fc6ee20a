/*
 * Serializable record holding a username and password as plain strings.
 */
using System;

[Serializable]
public class usuarioClase
{
    public string username;
    public string password;
}
