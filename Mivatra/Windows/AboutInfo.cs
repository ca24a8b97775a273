using System;
using System.Linq;
using System.Reflection;

namespace Mivatra.Windows
{
   public class AboutInfo : IAboutInfo
   {
      public AboutInfo ()
         : this( Assembly.GetEntryAssembly() )
      {
      }

      public AboutInfo ( Assembly assembly )
      {
         // Passing false skips inherited attributes; the array is read once and then filtered for
         // each attribute type.
         var attributes = assembly
            .GetCustomAttributes( false );

         var productAttribute = attributes
            .OfType<AssemblyProductAttribute>()
            .FirstOrDefault();

         // A missing attribute leaves its property null; if several exist, the first match is
         // used.
         ProductName = productAttribute?.Product;
         // The version comes from the assembly name, not from a file or informational version
         // attribute.
         Version = assembly.GetName().Version;

         var copyrightAttribute = attributes
            .OfType<AssemblyCopyrightAttribute>()
            .FirstOrDefault();

         CopyrightText = copyrightAttribute?.Copyright;

         var companyAttribute = attributes
             .OfType<AssemblyCompanyAttribute>()
             .FirstOrDefault();

         CompanyName = companyAttribute?.Company;

         var descriptionAttribute = attributes
            .OfType<AssemblyDescriptionAttribute>()
            .FirstOrDefault();

         Description = descriptionAttribute?.Description;
      }

      public string CompanyName { get; }
      public string CopyrightText { get; }
      public string Description { get; }
      public string ProductName { get; }
      public Version Version { get; }
   }
}
