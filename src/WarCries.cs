/*
 * Holds fixed Polish phrases for two occasions, capturing and passing, each with a matching array
 * of image paths of the same length. All members are static, so the lists are reached through the
 * class and never copied per instance.
 */
using System.Windows.Controls;

namespace NotChessGame
{
    public class WarCries
    {
        /// <summary>
        /// Ten phrases, the same count as capturing_avatars, so any index valid for one array is
        /// also valid for the other.
        /// </summary>
        public static string[] capturing = 
        {
            "Płonę, płonę ! ! !",
            "Bingo!",
            "Tu Cię mam!",
            "Nie ma róży bez kolców, ale moje na wierzchu.",
            "Hej, widziałeś to? Czaisz bazę, czaisz bazę?",
            "My preciouuuus...",
            "Hahahaha, hihihi, hehehehehe, hahahaha...",
            "Będę dzięki temu bogaty, mówię Ci!",
            "Yaaaabaaaa daaaabaaaa duuuuuu!!!",
            "O, chyba mi się udało."
        };

        /// <summary>
        /// Image paths start with a slash and are grouped in a Capturing folder, one per phrase in
        /// capturing.
        /// </summary>
        public static string[] capturing_avatars = 
        {
            "/Capturing/anger.png",
            "/Capturing/bad_egg.png",
            "/Capturing/bad_smile.png",
            "/Capturing/beaten.png",
            "/Capturing/exciting.png",
            "/Capturing/greedy.png",
            "/Capturing/haha.png",
            "/Capturing/money.png",
            "/Capturing/super_man.png",
            "/Capturing/victory.png"
        };

        /// <summary>
        /// Twenty-four phrases, the same count as passing_avatars, so one index fits both arrays.
        /// </summary>
        public static string[] passing = 
        {
            "Czyżbym popełnił jakiś błąd?",
            "Życie jest piękne! Mógłbym tak siedzieć i grać cały czas...",
            "Żebyś wiedział jaką mam frajdę grając z Tobą.",
            "(chlip, chlip) Ta gra mnie rozczula!",
            "Przepraszam, kroiłem cebulę, ona tak cierpiała...",
            "I pamiętaj - nigdy, ale to NIGDY nie wkładaj palców do kontaktu...",
            "Chyba się rozkładam. Ma ktoś super-glue?",
            "Kto zgasił światło? KTO ZGASIŁ ŚWIATŁO?!?!?!",
            "I jak Ci się podoba mój ruch?",
            "Co mi zrobisz jak mnie złapiesz?",
            "Ty być zwodnik!",
            "When you happy and you know it...",
            "Myślę, że to był dobry ruch.",
            "Nie patrz na mnie tak dziwnie, tam naprawdę był potwór!",
            "(fiu, fiu, fiu)",
            "Damn, znowu źle zagrałem...",
            "Czemu jesteś taki uparty i nie chcesz przegrać?",
            "Mam dla Ciebie małą niespodziankę, już niedługo sam się przekonasz...",
            "Czy mogę wykonać ten ruch, bo się wstydzę i nie wiem czy mogę? Ale na pewno?",
            "Ahhh! Czemu tak zagrałeś?",
            "Ta gra mnie nigdy nie przestanie zadziwiać.",
            "Chyba (gulp) będzie ciężko (gulp, gulp) z Tobą wygać, co?",
            "Czemu zawsze muszę przegrywać...",
            "Co powinienem zrobić..."

        };

        /// <summary>
        /// Several paths appear twice in a row, which keeps this array at twenty-four entries,
        /// equal to passing; for example, indexes 1 and 2 both use big_smile.png.
        /// </summary>
        public static string[] passing_avatars =
        {
            "/Passing/amazing.png",
            "/Passing/big_smile.png",
            "/Passing/big_smile.png",
            "/Passing/cry.png",
            "/Passing/cry.png",
            "/Passing/electric_shock.png",
            "/Passing/eyes_droped.png",
            "/Passing/eyes_droped.png",
            "/Passing/girl.png",
            "/Passing/grimace.png",
            "/Passing/grimace.png",
            "/Passing/happy.png",
            "/Passing/happy.png",
            "/Passing/horror.png",
            "/Passing/nothing.png",
            "/Passing/nothing_to_say.png",
            "/Passing/scorn.png",
            "/Passing/secret_smile.png",
            "/Passing/shame.png",
            "/Passing/shocked.png",
            "/Passing/shocked.png",
            "/Passing/unhappy.png",
            "/Passing/unhappy.png",
            "/Passing/what.png"
        };

        /// <summary>
        /// The constructor does nothing, since every field is static and an instance holds no data
        /// of its own.
        /// </summary>
        public WarCries() { }
    }
}
