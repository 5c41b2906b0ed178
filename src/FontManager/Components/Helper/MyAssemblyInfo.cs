using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace FontManager.Components.Helper
{
  /// <summary>
  /// Get assembly info.
  /// </summary>
    static class MyAssemblyInfo
    {


      // get product name from assembly attribute.
      public static string ProductName()
      {
        Assembly ass = Assembly.GetEntryAssembly();
        AssemblyProductAttribute productAttribute = ass.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0] as AssemblyProductAttribute;
        if (productAttribute != null)
          return productAttribute.Product;
        else
          throw new InvalidOperationException("productAttribute");
      }

      /// <summary>
      /// Get product specific application data base path ending with &lt;Company&gt;\&lt;Assembly name&gt;\&lt;Assembly version&gt; and <see cref="Environment.SpecialFolder.LocalApplicationData"/>.
      /// </summary>
      public static string ApplicationDataPath()
      {
        Assembly ass = Assembly.GetEntryAssembly();
        AssemblyName assName = ass.GetName();
        AssemblyCompanyAttribute companyAttribute = ass.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0] as AssemblyCompanyAttribute;

        return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + companyAttribute.Company + @"\" + assName.Name + @"\" + assName.Version.ToString();
      }


      /// <summary>
      /// Get product specific data base path ending with &lt;Company&gt;\&lt;Product Name&gt;\&lt;Assembly version&gt; and <see cref="Environment.SpecialFolder.LocalApplicationData"/>.
      /// </summary>
      public static string ProductDataPath()
      {
        Assembly ass = Assembly.GetEntryAssembly();
        AssemblyName assName = ass.GetName();
        AssemblyCompanyAttribute companyAttribute = ass.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0] as AssemblyCompanyAttribute;
        AssemblyProductAttribute productAttribute = ass.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0] as AssemblyProductAttribute;

        return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + companyAttribute.Company + @"\" + productAttribute.Product + @"\" + assName.Version.ToString();
      }

      public static string ExecutionPath()
      {
        return Path.GetDirectoryName(System.Windows.Application.ResourceAssembly.Location);
      }

   } // class
} // namespace
