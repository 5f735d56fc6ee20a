/*
 * Serializable wrapper holding an array of Pquestion entries as preguntas.
 */
using System;

[Serializable]
public class ListPreguntas
{
    public Pquestion[] preguntas;
}
