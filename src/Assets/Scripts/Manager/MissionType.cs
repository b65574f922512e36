/*
 * Numbers missions by their position: each member's value equals its number, so
 * (int)MissionType.Mission12 is 12. This differs from MissionName, whose values follow play order,
 * so the two enums must not be cast into each other.
 */
namespace Takeout2
{
    /// <summary>
    /// 关卡位置: MissionK 为第 K 关
    /// </summary>
    public enum MissionType
    {
        Mission1 = 1,
        Mission2 = 2,
        Mission3 = 3,
        Mission4 = 4,
        Mission5 = 5,
        Mission6 = 6,
        Mission7 = 7,
        Mission8 = 8,
        Mission9 = 9,
        Mission10 = 10,
        Mission11 = 11,
        Mission12 = 12,
        Mission13 = 13,
        Mission14 = 14,
        Mission15 = 15,
        Mission16 = 16,
        Mission17 = 17,
        Mission18 = 18,
        Mission19 = 19,
        Mission20 = 20,
        Mission21 = 21,
        Mission22 = 22,
        Mission23 = 23,
        Mission24 = 24,
        Mission25 = 25,
        Mission26 = 26,
        Mission27 = 27,
        Mission28 = 28,
        Mission29 = 29,
        Mission30 = 30,
    }
}
