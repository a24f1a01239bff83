/*
 * Turns a SceneType into a new scene; Game and SoundRoom both build SceneStage and differ only in
 * its flag, while Logo and Poyo fall to the default and yield null.
 */
using SharedProject1.effect;
using SharedProject1.input;

namespace SharedProject1.scene
{
    internal class SceneFactory
    {
        public enum SceneType
        {
            Logo,
            StartMenu,
            Game,
            SoundRoom,
            Poyo
        }

        public static Scene MakeScene(SceneType type,Android.Content.Context context)
        {
            switch (type)
            {
                case SceneType.StartMenu:
                    return new SceneStartMenu();
                case SceneType.Game:
                    return new SceneStage(false,context);
                case SceneType.SoundRoom:
                    return new SceneStage(true,context);
                default:
                    return null;
            }
        }
    }
}
