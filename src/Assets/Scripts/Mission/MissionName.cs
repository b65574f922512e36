/*
 * Orders missions for play: members take implicit values 0 to 29 in declaration order, so
 * Mission25 is 2 and plays third. The names load prefabs of the same name, and their values are
 * unlike MissionType's.
 */
namespace Takeout2
{
    /// <summary>
    /// 关卡顺序：第k关的值为k-1，名字即关卡的类名
    /// </summary>
    public enum MissionName
    {
        Mission1,
        Mission4,
        Mission25,
        Mission15,
        Mission29,
        Mission26,
        Mission30,
        Mission16,
        Mission23,
        Mission2,
        Mission5,
        Mission19,
        Mission28,
        Mission14,
        Mission9,
        Mission6,
        Mission8,
        Mission13,
        Mission7,
        Mission27,
        Mission12,
        Mission24,
        Mission10,
        Mission11,
        Mission18,
        Mission3,
        Mission20,
        Mission17,
        Mission21,
        Mission22,
    }
}
