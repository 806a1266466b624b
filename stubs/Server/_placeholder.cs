namespace PlaceholderServer { }
