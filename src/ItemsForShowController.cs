using UnityEngine;
using TMPro;

/// <summary>
/// Clase encargada de actualizar los parametros de la imagen y el texto
/// para que la informacion del item corresponda
/// </summary>
public class ItemsForShowController : MonoBehaviour
{
    public UnityEngine.UI.Image itemImage;

    public TextMeshProUGUI itemText;


    public void SetParameters(string itemName, string iconName, string ItemQuantity)
    {
        itemImage.sprite = GetComponent<ItemImageCtrl>().GetItemSprite(iconName);
        // For "Catapulta", the catapult slot of itemIcons replaces the sprite found by name.
        if(iconName.Equals("Catapulta")){
            itemImage.sprite = GetComponent<ItemImageCtrl>().itemIcons[(int)ObjItem.catapult];
        }
        // Only coins and experience show a quantity, as a subscript. For example, "Monedas
        // <sub>x50</sub>".
        if (itemName.Equals("Monedas") || itemName.Equals("Experiencia"))
        {
            itemText.text = itemName + " <sub>x" + ItemQuantity + "</sub>";
        }
        else
        {
            itemText.text = itemName;
        }
    }
}
