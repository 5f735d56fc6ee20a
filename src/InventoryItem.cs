using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Componente del texto de la cantidad del item.
/// </summary>
public class InventoryItem : MonoBehaviour
{
    public string itemName;
    public string defaultQuantity;
    public TextMeshProUGUI quantityText;
    public string preLabel = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to a TextMeshProUGUI on the same object. With none, the coroutine is never
        // started.
        if (!quantityText && GetComponent<TextMeshProUGUI>())
        {
            quantityText = GetComponent<TextMeshProUGUI>();
        }

        if(quantityText != null){
            StartCoroutine(UpdateItemQuantity());
        }
    }

    /// <summary>
    /// Coroutine que actualiza la cantidad del item.
    /// </summary>
    /// <returns> IEnumerator </returns>
    public IEnumerator UpdateItemQuantity()
    {
        // defaultQuantity stays visible until ControlDB reports the items listed. Then the text
        // becomes preLabel plus the amount, or "Error" if no name matches exactly.
        quantityText.text = defaultQuantity;
        yield return new WaitUntil(() => ControlDB.singleton.eItemsListed == tipoEstado.listo);
        Pitem[] items =  TriviaControl.singleton.iListItem;
        bool found = false;
        // The scan does not stop at a match. If names repeat, the last matching item sets the
        // text.
        foreach (Pitem item in items)
        {
            if (item.name.Equals(itemName))
            {
                Debug.Log("actualizando "+itemName+": "+item.amount);
                quantityText.text = preLabel + item.amount;
                found = true;
            }
        }
        if (!found)
        {
            quantityText.text = "Error";
        }
    }
}
