/*
 * Contract for a generator that exposes a CmdList of ComSourceItem entries and a Generate method.
 */
using SolarDisplayConfigurator;
using System.Collections.Generic;
using DALNOVAN.IO;

namespace DALNOVAN.Config.Builder
{
    public interface IXC4SettingsGenerator 
    {
        List<ComSourceItem> CmdList { get; }
        void Generate();
    }

}
