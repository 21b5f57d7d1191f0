/*
 * Profile that returns fixed values for the app name, license, version and access-control string;
 * GetClone builds a new instance instead of copying state.
 */
namespace Pelmevel.Base
{
    class Profile:ProfileInterface

    {
        public ProfileInterface GetClone()
        {
            return new Profile();
        }

        public string GetHumanAppName()
        {
            return "OpenUpdate";
        }

        public string GetLicense()
        {
            return "GNU GPL version 3";
        }
        
        public string GetLicenseComment()
        {
            return "";
        }

        public string MandatoryAccessControl()
        {
            return "";
        }

        public string Version()
        {
            return "1.0.0";
        }
    }
}
