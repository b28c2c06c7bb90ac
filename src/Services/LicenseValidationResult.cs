namespace VelreNia.Services
{
    public class LicenseValidationResult
    {
        public bool IsValid { get; set; } = false;
        public string Status { get; set; } = "";
        public string Message { get; set; } = "";
        public string Plan { get; set; } = "Free";
        public string Hwid { get; set; } = "";
    }
}
