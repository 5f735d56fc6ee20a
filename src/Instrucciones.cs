/*
 * Serializable record pairing an instruction name with its string parameters.
 */
using System;

[Serializable]
public class Instrucciones
{
    public string nombre;
    public string[] parametros;
}
