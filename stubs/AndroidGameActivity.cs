// Stand-in for MonoGame's Android-only AndroidGameActivity, the activity a MonoGame game on
// Android derives from. On the desktop it adds nothing to Android.App.Activity.
namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
    }
}
