/*
 * Starts the program by constructing the bot, whose constructor runs it.
 */
namespace lanvanex
{
    class Program
    {
        static void Main(string[] args)
        {
            new MyBot();
        }
    }
}
