/*
 * Declares shared game enums for lava direction, map item contents, trap kinds, worlds, world game
 * type, skin parts, game modes, price types and cloud flow behavior. PriceType and
 * eCloudFlowBehavior use implicit numbering, starting at 0.
 */
using UnityEngine;

public enum LavaDirection {
    Right = 0,
    Left = 1
}

public enum MapItemContentType {
	SurpriseBox = 0,
	Checkpoint = 1,
	GameTime = 2,
    /// <summary>
    /// None is 3, so this enum's default value 0 is SurpriseBox rather than None.
    /// </summary>
    None = 3
}

public enum TrapType {
    Empty = 0,
    Laser = 1,
    Spike = 2,
    Rodillo = 3,
    Lava = 4,
    Fall = 5,
    Spear = 6,
    ToyTrain = 7,
    Espantapajaros = 8,
    Aplastadora = 9,
    Koffing = 10
}

public enum World {
    Metal = 0,
    Fabric = 1,
    Wood = 2,
    Toy = 3,
    Boss_Bomb = 4,
    Boss_Cake = 5,
    TrainGarden = 6,
    Trash = 7,
    Pokemon = 8
}

public enum GameTypeWorld
{
    Normal = 0,
    Boss = 1
}

public enum SkinPartType 
{
    Head = 0,
    Body = 1,
    Legs = 2
}

public enum GameMode
{
    Endless = 0,
    SkinChallenge = 1,
    BonusChallenge = 2,
    BossChallenge = 3
}

public enum PriceType
{
    Coins,
    IAP,
    Free
}
public enum eCloudFlowBehavior {
  SwitchLeftRight,
  FlowTheSameWay
}
