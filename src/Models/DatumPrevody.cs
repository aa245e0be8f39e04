/*
 * Reads day, month and year by formatting a date with the pattern "MM / dd / yyyy H: mm" and
 * taking characters at fixed positions, and converts between two-digit month numbers and Czech
 * month names. The parameterless methods work on today's local date through VratDnesniDatum, and
 * the overloads work on a given DateTime. Their return types differ: VratDen gives either text
 * without the day's leading zero or a number, VratMesic gives either a number or two-digit text,
 * and VratRok gives either text or a number.
 */
using System;

namespace ObviLor.Models
{
    public class DatumPrevody
    {
        public static String VratDnesniDatum()
        {
            //PŘEVEDENÍ DATUMŮ MÉHO SYSTÉMU
            DateTime datum = DateTime.Now;
            // Date sets the time to midnight, so the end is always "0: 00". The "/" becomes the
            // culture's date separator, and with a one-character separator the string might read
            // "03 / 07 / 2024 0: 00", with the month at positions 0-1, the day at 5-6 and the year
            // at 10-13.
            string date = datum.Date.ToString("MM / dd / yyyy H: mm");

            return date;
        }
        public static string VratDen()
        {
            string den;
            // The date is read once, so all digits come from the same day.
            string dnes = VratDnesniDatum();
            // A leading zero is dropped: "07" gives "7", while "15" stays "15".
            if (dnes[5] == '0')
            {
                den = dnes[6].ToString();
            }
            else
            {
                den = dnes[5].ToString() + dnes[6].ToString();
            }

            return den;
        }
        public static int VratDen(DateTime datum)
        {
            string date = datum.Date.ToString("MM / dd / yyyy H: mm");

            string den;
            if (date[5] == '0')
            {
                den = date[6].ToString();
            }
            else
            {
                den = date[5].ToString() + date[6].ToString();
            }

            int denInt = int.Parse(den);

            return denInt;
        }
        public static int VratMesic()
        {
            string dnes = VratDnesniDatum();
            // Parsing removes the leading zero, so "03" becomes 3.
            string mesicS = dnes[0].ToString()+dnes[1].ToString();
            int mesic=int.Parse(mesicS);

            return mesic;
        }
        public static string VratMesic(DateTime datum)
        {
            string date = datum.Date.ToString("MM / dd / yyyy H: mm");
            // This keeps the leading zero, which is the form MesicPisemne matches, for example
            // "03".
            string mesic = date[0].ToString() + date[1].ToString();

            return mesic;
        }
        public static string MesicPisemne(string mesic)
        {
            switch (mesic)
            {
                case "01":
                    return "leden";
                case "02":
                    return "únor";
                case "03":
                    return "březen";
                case "04":
                    return "duben";
                case "05":
                    return "květen";
                case "06":
                    return "červen";
                case "07":
                    return "červenec";
                case "08":
                    return "srpen";
                case "09":
                    return "září";
                case "10":
                    return "říjen";
                case "11":
                    return "listopad";
                case "12":
                    return "prosinec";
                // Anything other than "01" to "12", such as "3", comes back unchanged.
                default:
                    return mesic;

            }
        }
        public static String MesicCiselne(string mesic) {
            switch (mesic)
            {
                case "leden":
                    return "01";
                case "únor":
                    return "02";
                case "březen":
                    return "03";
                case "duben":
                    return "04";
                case "květen":
                    return "05";
                case "červen":
                    return "06";
                case "červenec":
                    return "07";
                case "srpen":
                    return "08";
                case "září":
                    return "09";
                case "říjen":
                    return "10";
                case "listopad":
                    return "11";
                case "prosinec":
                    return "12";
                // An unknown name, including one written in a different letter case, comes back
                // unchanged.
                default:
                    return mesic;

            }
        }
        public static string VratRok()
        {
            string dnes = VratDnesniDatum();
            string rok = dnes[10].ToString() + dnes[11].ToString() + dnes[12].ToString() + dnes[13].ToString();

            return rok;
        }
        public static int VratRok(DateTime datum)
        {
            string date = datum.Date.ToString("MM / dd / yyyy H: mm");
            string rok = date[10].ToString() + date[11].ToString() + date[12].ToString() + date[13].ToString();
            // The four characters from position 10 hold the year, so "2024" is parsed to 2024.
            int rokInt = int.Parse(rok);

            return rokInt;
        }
    }
}
