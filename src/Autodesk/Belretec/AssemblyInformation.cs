namespace Autodesk.Belretec
{
    class AssemblyInformation
    {
        #region Assembly attributes

        /// <summary>
        /// Because these are const, each value is compiled into every assembly that reads it, so
        /// those assemblies only see a change once they are rebuilt.
        /// </summary>
        public const string BuildTag = "C3D_1308_20260729_0612";

        public const string Comments = @"";

        public const string CompanyName = @"Autodesk, Inc.";

        public const string ProductName = @"Autodesk Civil 3D";

        public const string ProductVersion = @"13.9.1308.0";

        public const string LegalTrademarks = @"";

        public const string CopyrightNotice = @"©Autodesk, Inc. 1998-2026. All rights reserved.";

        public const string FileVersion = @"13.9.1308.0";

        public const string ReleaseYear = @"2027";
        #endregion
    }
}
