/*
 * Maps six item names to fixed slots in itemIcons: "50/50" 0, "Ver Respuesta" 1, "Congela Tiempo"
 * 2, "Cambia Pregunta" 3, "Monedas" 4 and "Exp" 5. Any other name gives null. The list must hold
 * those sprites in that order, and names must match exactly, including case.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemImageCtrl : MonoBehaviour
{
    public List<Sprite> itemIcons;

    public Sprite GetItemSprite(string itemName)
    {
        if(itemName.Equals("50/50"))
        {
            return itemIcons[0];
        }
        else if(itemName.Equals("Ver Respuesta"))
        {
            return itemIcons[1];
        }
        else if (itemName.Equals("Congela Tiempo"))
        {
            return itemIcons[2];
        }
        else if (itemName.Equals("Cambia Pregunta"))
        {
            return itemIcons[3];
        }
        else if (itemName.Equals("Monedas"))
        {
            return itemIcons[4];
        }
        else if (itemName.Equals("Exp"))
        {
            return itemIcons[5];
        }
        else
        {
            return null;
        }
    }
}
