namespace PelroNia.Rockcrash.Data
{
    /// <summary>
    /// Cell terrain. Grass and key doors turn into Empty when the player clears or opens them.
    /// </summary>
    public enum CellType
    {
        Grass,
        Wall,
        Empty,
        DoorClosed,
        DoorOpen,
        BlueKeyDoor,
        RedKeyDoor,
        GreenKeyDoor,
        CrackedWall,
        Ice,
        Lava,
        Water,
        WaterStone,
    }
}
