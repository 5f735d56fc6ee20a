/*
 * Toggles an InputField between plain alphanumeric text at font size size1 and masked password
 * entry at size2, forcing a label refresh so the change shows at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordVer : MonoBehaviour {

	public InputField inputFF;

	public int size1;
	public int size2;

	public void CambiarPasswordType(bool poner){
		//true: mostrar, false: NO

		if(poner){

			inputFF.contentType = InputField.ContentType.Alphanumeric;
			inputFF.textComponent.fontSize = size1;

			inputFF.ForceLabelUpdate();

		} else {
			
			inputFF.contentType = InputField.ContentType.Password;
			inputFF.textComponent.fontSize = size2;

			inputFF.ForceLabelUpdate();

		}
	}

	public void Casa(float k){
		print(k);
	}


}
