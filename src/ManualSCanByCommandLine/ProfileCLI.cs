/*
 * Supplies fixed profile values for the command-line scanner through ProfileInterface: a display
 * name, a version string, license text and an empty access-control value. The class keeps no
 * state.
 */
using Pelmevel.Base;
using System;
using System.Security.Principal;

namespace ManualSCanByCommandLine
{
    class ProfileCLI : ProfileInterface
    {
        /// <summary>
        /// Returns a new instance rather than this one. The class has no fields, so the two are
        /// equivalent.
        /// </summary>
        public ProfileInterface GetClone()
        {
            return new ProfileCLI();
        }

        public string GetHumanAppName()
        {
            return "MultiAntivirusDLL";
        }

        public string GetLicense()
        {
            return GetLicenseComment().Replace("/*","").Replace("*/","").Replace("\n *","\n");
        }

        public string GetLicenseComment()
        {
            return "/*\n *project name: openav, it is an open source antivirus\n *Copyright (C) 2021  Sample Author\n *\n *This program is free software: you can redistribute it and/or modify\n *it under the terms of the GNU General Public License as published by\n *the Free Software Foundation, either version 3 of the License, or\n *(at your option) any later version.\n *\n *This program is distributed in the hope that it will be useful,\n *but WITHOUT ANY WARRANTY; without even the implied warranty of\n *MERCHANTABILITY or FITNESS FOR A PARTICULAR PURPOSE.  See the\n *GNU General Public License for more details.\n *\n *You should have received a copy of the GNU General Public License\n *along with this program.  If not, see <http://www.gnu.org/licenses/>.\n *\n *For contact the the author send an e-mail to author@mail.example\n *or send a mail to Example Street 1, 00000 Sampletown, Country.\n */";
        }

        public string MandatoryAccessControl()
        {
            return "";
        }

        public string Version()
        {
            return "1.0.6";
        }
    }
}
