using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace _16Puzzle
{
    public class PlayerDB : DataContext
    {

        // Specify the connection string as a static.
        private static string DBConnectionString = "Data Source=isostore:/playerdb.sdf";

        // Pass the connection string to the base class.
        public PlayerDB() : base(DBConnectionString)
        {  }

       /// <summary>
       /// LINQ to SQL maps this field to the table of Player rows.
       /// </summary>
       public Table<Player> Players;
    }


    // Define the table of database.
    [Table]
    public class Player
    {
        /// <summary>
        /// PlayerName is the key, so two players cannot share a name; inserting a duplicate name
        /// fails on submit.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string PlayerName { get; set; }

        [Column]
        public int HighScore { get; set; }

        [Column]
        public int GamesPlayed { get; set; }

    }
}
