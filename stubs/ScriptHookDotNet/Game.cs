// Stand-in for ScriptHookDotNet's GTA.Game console and the GTA.Native namespace.
namespace GTA
{
    public static class Game
    {
        /// <summary>
        /// The host's console: here, standard output.
        /// </summary>
        public static class Console
        {
            public static void Print(string text)
            {
                System.Console.WriteLine(text);
            }
        }
    }
}

namespace GTA.Native
{
    public static class Function
    {
    }
}
