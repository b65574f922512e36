/*
 * Names of the AudioClips in the sounds bundle, passed to SoundManager.PlayBGM or PlayEffect,
 * which load the clip by this exact string. Each value equals its constant's name, so renaming a
 * clip asset means changing the matching value here, or no clip is found.
 */
namespace Takeout2
{
    /// <summary>
    /// 声音名 (资源包 sounds 里的 AudioClip)
    /// </summary>
    public static class SoundName
    {
        #region Bgm
        /// <summary>
        /// The only music track; PlayBGM loops it and skips reloading while it is already playing.
        /// </summary>
        public const string Bgm_Normal = "Bgm_Normal";
        #endregion

        #region Effect
        /// <summary>
        /// Effects are short clips played with PlayEffect; several can sound at once because each
        /// goes through PlayOneShot.
        /// </summary>
        public const string effect_ContinuousFiring = "effect_ContinuousFiring";
        public const string effect_Dog = "effect_Dog";
        public const string effect_DogInjured = "effect_DogInjured";
        public const string effect_DuelGun = "effect_DuelGun";
        public const string effect_Explosion = "effect_Explosion";
        public const string effect_FireworksEx = "effect_FireworksEx";
        public const string effect_FireworksFly = "effect_FireworksFly";
        public const string effect_Frozen = "effect_Frozen";
        public const string effect_GroundLightning = "effect_GroundLightning";
        public const string effect_Hummer = "effect_Hummer";
        public const string effect_Impact = "effect_Impact";
        public const string effect_LightningSurround = "effect_LightningSurround";
        public const string effect_LoudShot = "effect_LoudShot";
        public const string effect_Man = "effect_Man";
        public const string effect_ManCry = "effect_ManCry";
        public const string effect_ManDrop = "effect_ManDrop";
        public const string effect_ManSucces = "effect_ManSucces";
        public const string effect_ManSurprise = "effect_ManSurprise";
        public const string effect_ManTired = "effect_ManTired";
        public const string effect_Motor = "effect_Motor";
        public const string effect_Motor4 = "effect_Motor4";
        public const string effect_Motor6 = "effect_Motor6";
        public const string effect_RocketLaunch = "effect_RocketLaunch";
        public const string effect_SmallExplosion = "effect_SmallExplosion";
        public const string effect_Smash = "effect_Smash";
        public const string effect_Smoke = "effect_Smoke";
        public const string effect_SuckItem = "effect_SuckItem";
        public const string effect_Water = "effect_Water";
        public const string effect_WomanAngry = "effect_WomanAngry";
        public const string effect_bigmom = "effect_bigmom";
        public const string effect_button = "effect_button";
        public const string effect_fall = "effect_fall";
        public const string effect_wind = "effect_wind";
        /// <summary>
        /// The last two names include non-Latin characters, so the asset names in the bundle must
        /// match them character for character.
        /// </summary>
        public const string effect_不吃 = "effect_不吃";
        public const string effect_真香 = "effect_真香";
        #endregion
    }
}
