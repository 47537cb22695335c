/*
 * The service's log: hands each line on to Keystore.WriteLog, which appends it to the hour's file
 * in the program's log folder.
 */
namespace RenbeVexRDService
{
    class loger
    {
        public static void WriteLog(string log)
        {
            new KeytoolBouncy.Keystore().WriteLog(log);
        }
    }
}
