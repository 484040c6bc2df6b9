/*
 * Defines the franchise list and StageData, an asset holding one stage's name, franchise and
 * thumbnail, created from the editor's asset menu.
 */
using UnityEngine;

/// <summary>
/// CursorScript builds icon paths from these member names, so renaming one changes which sprite is
/// loaded.
/// </summary>
public enum series {SuperSmashBros, SuperMarioBros, DonkeyKong, TheLegendOfZelda, Metroid, Yoshi,
    Kirby, StarFox, Pokemon, Earthbound, FZero, FireEmblem, KidIcarus, AnimalCrossing, BalloonFight,
    BanjoKazooie, Bayonetta, Castlevania, CustomStages, DragonQuest, DS, DuckHunt, Electroplankton,
    FatalFury, FinalFantasy, FindMii, GameAndWatch, IceClimber, MegaMan, MetalGearSolid, Mii, Miiverse,
    Nintendogs, Other, Pacman, Persona, Pikmin, Pilotwings, PunchOut, ROB, SonicTheHedgehog, Splatoon,
    StreetFighter, Tomodachi, WarioWare, WiiFit, WiiSports, WreckingCrew, Xenoblade}

[CreateAssetMenu(fileName = "New Stage", menuName = "Stage")]
public class StageData : ScriptableObject
{
    public string stageName;
    public series franchise;
    public Sprite thumbnail;

    public bool isFavorite;

}
