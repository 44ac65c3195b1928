AtlasConfig.txt:86:2
