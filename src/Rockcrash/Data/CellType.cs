namespace PelroNia.Rockcrash.Data
{
    /// <summary>
    /// Cell terrain. Grass and key doors turn into Empty when the player clears or opens them.
    /// Every value needs an entry in StaticData.SetUpCellInfo, or building a cell of that type
    /// throws.
    /// </summary>
    public enum CellType
    {
        Grass,
        Wall,
        Empty,
        DoorClosed,
        DoorOpen,
        BlueKeyDoor,
        GreenKeyDoor,
        RedKeyDoor,
        CrackedWall,
        Lava,
        Ice,
        Water,
        WaterStone
    }
}
