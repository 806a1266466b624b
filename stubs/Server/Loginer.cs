// Stands in for the web reference's Loginer: the signed-in account the app sends with each call.
namespace APP_WebServers.seltefen
{
    public class Loginer
    {
        public string isid { get; set; }
        public string Account { get; set; }
        public string AccountName { get; set; }
        public string Password { get; set; }
        public string Code { get; set; }
        public string LoginType { get; set; }
        public string DBName { get; set; }
        public string DataSetID { get; set; }
        public string DataSetName { get; set; }
        public string cDepCode { get; set; }
        public string cDepName { get; set; }
        public string LogincDepCode { get; set; }
        public string LogincDepName { get; set; }
        public string Email { get; set; }
        public string FlagAdmin { get; set; }
        public string Classes_ID { get; set; }
        public string Classes_Name { get; set; }
        public string Classes_Role { get; set; }
        public string College_Role { get; set; }
        public string MyUser_isid { get; set; }
        public string MyUser_Name { get; set; }
        public string Grade_ID { get; set; }
        public string Grade_Name { get; set; }
        public string Professional_ID { get; set; }
        public string Professional_Name { get; set; }
    }
}
