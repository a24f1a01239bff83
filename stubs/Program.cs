// Stand-in for the Android launcher: what Android does when the app's icon is tapped, it
// creates the MainLauncher activity and has it created. Activity1.OnCreate builds and runs
// the game.
namespace NinjasRevenge2_android
{
    public static class Program
    {
        public static void Main()
        {
            new Activity1().PerformCreate(null);
        }
    }
}
