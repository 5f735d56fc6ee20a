/*
 * Works as a first-in, first-out queue of Instrucciones: both Apilar overloads append at the end
 * and Desapilar takes from the front. Each call copies the entries into a new array one element
 * longer or shorter. The vacia flag mirrors whether anything is left.
 */
using System;

[Serializable]
public class Pila
{
    public Instrucciones[] instrucciones;
    public bool vacia = true;

    public void Apilar(string _nombre,string[] _parametros)
    {
        // A null array is treated as empty.
        if(instrucciones == null)
        {
            instrucciones = new Instrucciones[0];
        }
        Instrucciones instruccion = new Instrucciones();
        instruccion.nombre = _nombre;
        instruccion.parametros = _parametros;

        // Grows by one slot and copies the old entries in order, keeping the new item last.
        Instrucciones[] ins = new Instrucciones[instrucciones.Length + 1];

        for (int i = 0; i < instrucciones.Length; i++)
        {
            ins[i] = instrucciones[i];
        }
        ins[instrucciones.Length] = instruccion;
        instrucciones = ins;
        vacia = false;
    }
    public void Apilar(Instrucciones nI)
    {
        if (instrucciones == null)
        {
            instrucciones = new Instrucciones[0];
        }
        Instrucciones[] ins = new Instrucciones[instrucciones.Length + 1];

        for (int i = 0; i < instrucciones.Length; i++)
        {
            ins[i] = instrucciones[i];
        }
        ins[instrucciones.Length] = nI;
        instrucciones = ins;
        vacia = false;
    }

    public Instrucciones Desapilar()
    {
        // A null or empty queue yields null and marks vacia.
        if(instrucciones == null || instrucciones.Length == 0)
        {
            vacia = true;
            return null;
        }
        // The front element goes out first: after Apilar A then B, this returns A and leaves [B].
        Instrucciones primera = instrucciones[0];

        Instrucciones[] resto = new Instrucciones[instrucciones.Length - 1];
        for(int i = 0; i < resto.Length;i++)
        {
            resto[i] = instrucciones[i + 1];
        }
        instrucciones = resto;
        if(instrucciones.Length < 1)
        {
            vacia = true;
        }
        return primera;
    }
}
