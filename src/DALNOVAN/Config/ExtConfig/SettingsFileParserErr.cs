namespace DALNOVAN.Config.ExtConfig
{
    enum SettingsFileParserErr
    {
        NoCpuSection, //+[Cpu]
        NoEthSection, //+[Eth]
        NoSection, //+[Cpu] or +[Eth]
        MetaCmdErr, //+!display | !display
        MetaDataVersionErr
    }
}
