/*
 * Runs the game's loop, then disposes the game when Run returns.
 */
namespace CPQAlpha
{
    public static class Program
    {
        [System.STAThread]
        static void Main()
        {
            using (Game1 game = new Game1())
                game.Run();
        }
    }
}
