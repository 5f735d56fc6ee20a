/*
 * Downloads one image at Start and shows it as a centered sprite in the Image on imageGameObject.
 * It then resizes that object to fit inside the sizeDelta of parentTrans while keeping the image's
 * aspect ratio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class pruebaImagenes : MonoBehaviour {

	public GameObject imageGameObject;
	public RectTransform parentTrans;
	private Image image;

	void Start () {

		image = imageGameObject.GetComponent<Image>();

		StartCoroutine (DownloadImg ("www.anipedia.net/imagenes/tigres-800x375.jpg"));

	}

	IEnumerator DownloadImg(string img){
		// A 1x1 placeholder; LoadImageIntoTexture resizes it to the downloaded image.
		Texture2D t = new Texture2D(1, 1);

		WWW www = new WWW(img);
		yield return www;
		www.LoadImageIntoTexture(t);
		www.Dispose();

		Sprite sprite = Sprite.Create(t,new Rect (0, 0, t.width, t.height), new Vector2(0.5f,0.5f));

		//RePonemos el Sprite de la imagen a reemplazar
		image.sprite = sprite;
		float aspecto = 0;
		float height = 0;
		float width = 0;
		//Dependiendo de cual es más larga hacemos
		if (t.height < t.width) {
			aspecto = ((float)t.height) / ((float)t.width);
			width = parentTrans.sizeDelta.x;
			height = (width * aspecto);
			if (height > parentTrans.sizeDelta.y) {
				height = parentTrans.sizeDelta.y;
				aspecto = ((float)t.width) / ((float)t.height);
				width = (height * aspecto);
			}
		}else if(t.height > t.width){
			aspecto = ((float)t.width) / ((float)t.height);
			height = parentTrans.sizeDelta.y;
			width = (height * aspecto);
			if (width > parentTrans.sizeDelta.x) {
				width = parentTrans.sizeDelta.x;
				aspecto = ((float)t.height) / ((float)t.width);
				height = (width * aspecto);
			}
		}
		else {
			height = parentTrans.sizeDelta.x;
			width = parentTrans.sizeDelta.x;
		}
		imageGameObject.GetComponent<RectTransform>().sizeDelta =new Vector2(width,height);
	}
}
