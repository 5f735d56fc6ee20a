/*
 * Serializable wrapper holding an array of Pplayer entries as jugadores.
 */
using System;

[Serializable]
public class ListJugadores
{
    public Pplayer[] jugadores;
}
