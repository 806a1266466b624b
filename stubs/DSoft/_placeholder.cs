namespace PlaceholderDSoft { }
