/*
 * Serializable save state of one game: agency name and logo, budget, rating, clock, earnings, and
 * the offer, employee and costume records; a new instance is an empty game.
 */
using System;
using System.Collections.Generic;
using Costumes;
using Employees;
using Offers;
using Utils;

namespace Managers
{
    [Serializable]
    public class GameData
    {
        public string agencyName;
        /// <summary>
        /// HasAccount stays false and Start skips the logo lookup until Init sets a different
        /// logoID.
        /// </summary>
        public string logoID = "";
        public int budget;
        public int rating;

        public DateTime currentTime;
        public DateTime gameStartTime;
        public int earnedMoney;

        public List<OfferData> offers = new List<OfferData>();
        public List<EmployeeData> employees = new List<EmployeeData>();
        public List<CostumeData> costumes = new List<CostumeData>();

        public int offerSpawnerID = 1;
    }
}
