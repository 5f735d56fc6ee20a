/*
 * Serializable record holding three integer values, one per named question kind.
 */
using System;

[Serializable]
public class TiposDePreguntas
{
    public int opcionMultiple;
    public int falsoVerdadero;
    public int tipoAdmicion;
}
