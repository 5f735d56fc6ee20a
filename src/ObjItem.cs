/// <summary>
/// Icon slots of ItemImageCtrl.itemIcons beyond the six that GetItemSprite names (0 to 5).
/// </summary>
public enum ObjItem
{
    catapult = 6
}
