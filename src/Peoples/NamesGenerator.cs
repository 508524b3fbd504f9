/*
 * Builds random people by picking a sex and random rows from name and surname text assets loaded
 * through Resources; PeopleData carries the result.
 */
using UnityEngine;

namespace Peoples
{
    public static class NamesGenerator
    {
        private const string maleNamesFile = "Peoples/male_names";
        private const string femaleNamesFile = "Peoples/female_names";
        private const string surnamesFile = "Peoples/surnames";

        public static PeopleData GenerateBasePeopleStats()
        {
            // Range(1, 3) gives 1 or 2, cast to Sex. Any sex other than Male draws its name from
            // the female list.
            var data = new PeopleData()
            {
                sex = (Sex)Random.Range(1, 3),
                surname = GetRandomFileRow(surnamesFile)
            };
            data.name = GetRandomFileRow(data.sex == Sex.Male ?
                maleNamesFile : femaleNamesFile);
            return data;
        }

        private static string GetRandomFileRow(string filePath)
        {
            var loadFile = Resources.Load<TextAsset>(filePath);
            var rows = loadFile.text.Split("\n");
            var row = rows[Random.Range(0, rows.Length)];
            // Strips carriage returns left over when lines end in \r\n, since the split is on \n
            // only.
            return row.Replace("\r", "");
        }
    }

    public class PeopleData
    {
        public Sex sex;
        public string name;
        public string surname;

        public override string ToString()
        {
            return $"{sex.ToString()}   {name}    {surname}";
        }

    }
}
