using UnityEngine;

public class CorrectorPalabras : MonoBehaviour
{
    //Funcion que toma el nombre de una region y retorna una string nueva con las tildes
    //correspondientes para lectura en un texto de Unity
    public static string Arreglar(string nombreRegion)
    {
        string nom = nombreRegion;
        if(nombreRegion.ToUpper() == "URABA")
        {
            nom = "Urabá";
        }
        else if(nombreRegion.ToUpper() == "VALLE DE ABURRA")
        {
            nom = "Valle de Aburrá";
        }

        return nom;
    }
}
