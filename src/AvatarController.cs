/*
 * Loads an avatar sprite from the Resources "avatar/" folder by number or name, giving null when
 * no sprite exists there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AvatarController : MonoBehaviour
{
    public static Sprite GetAvatar(int index)
    {
        return Resources.Load("avatar/" + index, typeof(Sprite)) as Sprite;
    }

    public static Sprite GetAvatar(string index)
    {
        return Resources.Load("avatar/" + index, typeof(Sprite)) as Sprite;
    }

}
