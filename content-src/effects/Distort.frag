// Shifts the sprite by the distortion map bound to texture slot 1: red moves along x, green along y,
// mid grey (128) is no shift.
#extension GL_ARB_shading_language_420pack : require
uniform sampler2D ps_s0;
layout(binding = 1) uniform sampler2D ps_s1;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec2 shift = texture2D(ps_s1, vTexCoord0.xy).rg - 128.0 / 255.0;
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy + shift) * vFrontColor;
}
