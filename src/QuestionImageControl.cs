/*
 * Loads a question's image from the configured host and fits it inside a parent rectangle, keeping
 * its proportions. MultipleSelection calls ChangeImage on the singleton; a coroutine downloads the
 * file, builds a sprite, frees the one it replaces and sizes the image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class QuestionImageControl : MonoBehaviour {

    public GameObject imageGameObject;

    public RectTransform parentTrans;
    
    public static QuestionImageControl singleton;

    private Image image;

    private Sprite lastSprite;

    private void Awake() {
        // The first instance becomes the singleton; any later one destroys its own object at once.
        if (singleton == null) {
            singleton = this;
        } else {
            DestroyImmediate(gameObject);
        }
    }

    void Start () {
        image = imageGameObject.GetComponent<Image>();
    }
	
	public void ChangeImage(Pimages img) {
        StartCoroutine(DownloadImg(img)); 
    }

    IEnumerator DownloadImg(Pimages img) {
        Texture2D texture = new Texture2D(1 , 1);
        // Directory and file name are escaped separately, so spaces or slashes inside them stay
        // within their own path segment.
        string url = IdentificarConexion.singleton.config.host + "/files/image/name/" + System.Uri.EscapeDataString(img.image_dir) + "/" + System.Uri.EscapeDataString(img.name);
        
        WWW www = new WWW(url);
        
        yield return www;
        
        // Loading resizes the 1x1 placeholder to the downloaded image's size.
        www.LoadImageIntoTexture(texture);
        www.Dispose();
        
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        
        // The previous image's sprite and texture are released once a new one replaces them.
        if (lastSprite != null) {
            Destroy(lastSprite.texture);
            Destroy(lastSprite);
        }
        image.sprite = lastSprite = sprite;
        
        float aspecto = 0;
        
        float height = 0;
        float width = 0;

        Debug.Log("parentSize");
        Debug.Log(parentTrans.sizeDelta.x);
        Debug.Log(parentTrans.sizeDelta.y);
        
        // Example: a 400x300 parent and an 800x400 texture give 400 by 200. A 400x380 texture
        // would need 380 in height, so height is capped at 300 and width becomes about 316.
        if (texture.height < texture.width) {
            aspecto = (float)texture.height / texture.width;
            
            width =  parentTrans.sizeDelta.x ;
            height  = width * aspecto;
            if (height > parentTrans.sizeDelta.y) {
                height = parentTrans.sizeDelta.y;
                aspecto = (float)texture.width / texture.height;
                width = height * aspecto;
            }
        } else if (texture.height > texture.width) {
            // Portrait images fill the height first; a 400x1000 texture in a 400x300 parent gets
            // 120 by 300.
            aspecto = (float)texture.width / texture.height;

            height = parentTrans.sizeDelta.y ;
            width = height * aspecto ;
            if (width > parentTrans.sizeDelta.x) {
                width = parentTrans.sizeDelta.x;
                aspecto = (float)texture.height / texture.width;
                height = width * aspecto;
            }
        } else {
            // Square images take the parent's shorter side for both sides.
            height = Mathf.Min(parentTrans.sizeDelta.x, parentTrans.sizeDelta.y);
            width = height;
        }
        
        imageGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

    }
    
}
