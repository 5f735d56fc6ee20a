/*
 * Serializable service entry: name, request type, command path, parameter names and the last
 * reply.
 */
using System;

[Serializable]
public class ServicesTypes
{
    public string nombre;
    public Tipo tipo;
    public string comando;
    public string[] parametros;
    public string respuesta;
}
