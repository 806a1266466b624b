namespace PlaceholderVitamio { }
